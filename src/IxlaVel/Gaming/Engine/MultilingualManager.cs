/*
 * Looks up one localized entry by code in an XML text asset loaded from Resources, and falls back
 * to English when the requested language's asset is missing. GetRegionalText first fetches the
 * font and material into shared static fields. It then finds the first Language/Data element with
 * a matching Code child and copies its Text and Forecolor into a LanguageData. The color starts as
 * the material's own, and each component present in the XML replaces it. An unmatched code returns
 * a default entry with empty strings.
 */
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace IxlaVel.Gaming
{
    namespace Engine
    {
        public partial class MultilingualManager
        {
          
            #region XMLParsing

            /// <summary>
            /// GetRegionalText
            /// getting text from language file.
            /// put text on xml tag Language=>Data=>Text
            /// </summary>
            /// <param name="xmlTag">Node name of xml.</param>
            public static LanguageData GetRegionalText(string xmlTag)
            {
                // The one-argument form always asks for English, which is also the fallback used
                // by the two-argument form.
                return GetRegionalText(xmlTag,"English");
            }

			/// <summary>
			/// GetRegionalText
			/// getting text from language file.
			/// put text on xml tag Language=>Data=>Text
			/// </summary>
			/// <param name="xmlTag">Node name of xml.</param>
            public static LanguageData GetRegionalText(string xmlTag, String language)
            {
                LanguageData languageData = new LanguageData();

                // Loading the XML file (Static)
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, loading the XML does not fetch external entities or DTDs.
                xmlDoc.XmlResolver = null;

                // The path is relative to a Resources folder, for example Language/French/Content
                // for "French"; a null result triggers the English fallback.
                TextAsset txtAsset = (TextAsset)Resources.Load("Language/" + language + "/Content");

                if (txtAsset == null)
                {
                    txtAsset = (TextAsset)Resources.Load("Language/English/Content");
                    if (txtAsset == null)
                    {
                        // Reached only when both the requested language and English are absent.
                        throw new Exception("Default Language English not found..");
                    }
                }

                // The results land in the static lFont and lFontMatrial, so each call overwrites
                // what the previous call fetched.
                GetRegionalFont(out lFont, out lFontMatrial, language);

                // These material-color defaults survive for any Forecolor component that the XML
                // entry omits.
                float rCol = lFontMatrial.color.r;
                float gCol = lFontMatrial.color.g;
                float bCol = lFontMatrial.color.b;
                float aCol = lFontMatrial.color.a;

                if (txtAsset != null)
                {
                    xmlDoc.LoadXml(txtAsset.text);
                    string code = xmlTag ?? string.Empty;

                    XmlNode node = null;
                    // Walks Data elements in document order and stops at the first one with any
                    // Code child whose text equals the tag exactly and case-sensitively; a null
                    // tag matches only an empty Code.
                    foreach (XmlNode dataNode in xmlDoc.SelectNodes("Language/Data"))
                    {
                        foreach (XmlNode codeNode in dataNode.SelectNodes("Code"))
                        {
                            if (codeNode.InnerText == code)
                            {
                                node = dataNode;
                                break;
                            }
                        }
                        if (node != null)
                            break;
                    }
                    if (node != null)
                    {
                        // Font and material are attached only on a match; the FontMaterial setter
                        // copies lFontMatrial, so the SetColor below does not recolor the shared
                        // material.
                        languageData = new LanguageData();
                        languageData.Code = xmlTag;
                        languageData.LanguageFont = lFont;
                        languageData.FontMaterial = lFontMatrial;

                        // A missing Text element leaves Message as the empty string set by
                        // SetDefault.
                        XmlNode textNode = node.SelectSingleNode("Text");
                        if (textNode != null)
                        {
                            languageData.Message = textNode.InnerText;
                        }
                        textNode = node.SelectSingleNode("Forecolor/r");
                        if (textNode != null)
                        {
                            // A failed parse yields 0 and uses the invariant culture. Values above 2
                            // are read as 0 to 255 and divided by 256, so 128 becomes 0.5. Values
                            // in (1, 2] become 1, and negatives turn positive.
                            float.TryParse(textNode.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out rCol);
                            if (rCol > 2)
                                rCol /= 256f;
                            else if (rCol > 1)
                                rCol = Mathf.Clamp01(rCol);
                            rCol = Math.Abs(rCol);
                        }
                        // Green, blue and alpha repeat red's parse and scaling; for example, an
                        // alpha of 255 becomes about 0.996, while 0.25 stays 0.25.
                        textNode = node.SelectSingleNode("Forecolor/g");
                        if (textNode != null)
                        {
                            float.TryParse(textNode.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out gCol);
                            if (gCol > 2)
                                gCol /= 256F;
                            else if (gCol > 1)
                                gCol = Mathf.Clamp01(gCol);
                            gCol = Math.Abs(gCol);
                        }
                        textNode = node.SelectSingleNode("Forecolor/b");
                        if (textNode != null)
                        {
                            float.TryParse(textNode.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out bCol);
                            if (bCol > 2)
                                bCol /= 256F;
                            else if (bCol > 1)
                                bCol = Mathf.Clamp01(bCol);
                            bCol = Math.Abs(bCol);
                        }
                        textNode = node.SelectSingleNode("Forecolor/a");
                        if (textNode != null)
                        {
                            float.TryParse(textNode.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out aCol);
                            if (aCol > 2)
                                aCol /= 256F;
                            else if (aCol > 1)
                                aCol = Mathf.Clamp01(aCol);
                            aCol = Math.Abs(aCol);
                        }
                        // The parsed color goes into the _Color property of this entry's material
                        // copy.
                        languageData.FontMaterial.SetColor("_Color", new Color(rCol, gCol, bCol, aCol));
                    }
                }
                // Without a match this is the entry built at the top: empty Code and Message, a
                // new Font and no material. Forecolor stays the default Color in either case,
                // because the color is written to the material.
                return languageData;
            }

            #endregion

            #region Private_Properties

            /// <summary>
            /// Static and shared by every call; lFontMatrial has no value until GetRegionalFont
            /// fills it.
            /// </summary>
            static Font lFont = new Font();
            static Material lFontMatrial;

            #endregion
        }
    }
}
