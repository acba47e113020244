using UnityEngine;

namespace IxlaVel.Gaming
{
	namespace Engine
	{
		public partial class MultilingualManager
		{
			/// <summary>
			/// The language's font, else English's, else a new one; its material, else a new one.
			/// </summary>
			public static void GetRegionalFont(out Font font, out Material material, string language)
			{
				font = Resources.Load("Language/" + language + "/Font") as Font;
				if (font == null)
				{
					font = Resources.Load("Language/English/Font") as Font;
				}
				if (font == null)
				{
					font = new Font();
				}
				material = font.material;
				if (material == null)
				{
					material = new Material();
				}
			}
		}
	}
}
