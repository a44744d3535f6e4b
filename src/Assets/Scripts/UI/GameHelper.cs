using UnityEngine;

namespace Assets.Scripts.UI
{
	public static class GameHelper
	{
		/// <summary>
		/// Gives the sprite the height asked for and the width that keeps its own proportions.
		/// </summary>
		public static void SetSpriteSizeByHeight(UISprite sprite, int height)
		{
			sprite.MakePixelPerfect();
			if (sprite.height > 0)
			{
				sprite.width = Mathf.RoundToInt(sprite.width * (float)height / sprite.height);
			}
			sprite.height = height;
		}
	}
}
