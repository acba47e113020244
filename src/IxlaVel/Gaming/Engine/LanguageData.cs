/*
 * Holds one localized entry: code, message, font, color and font material. Assigning FontMaterial
 * stores a new copy of the given material, so recoloring leaves the source unchanged.
 */
using UnityEngine;

namespace IxlaVel.Gaming
{
	namespace Engine
	{
		public class LanguageData
		{
			public LanguageData()
			{
				SetDefault();
			}
			
			public string Code;
			public string Message;
			public Font LanguageFont;
			public Color Forecolor;

            private Material fontMaterial;

            public Material FontMaterial
			{
				get { return fontMaterial; }
				set
				{
					fontMaterial = new Material(value);
				}
			}
			public void SetDefault()
			{
				Code = string.Empty;
				Message = string.Empty;
				LanguageFont = new Font();
			}
		}
	}
}
