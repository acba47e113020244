// Stands in for the ex2D plug-in's sprite components (nothing is drawn).
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
}

public class exSpriteBorder : MonoBehaviour
{
	public float width;
	public float height;

	public void Commit()
	{
	}
}
