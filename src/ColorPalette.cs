/*
 * A project asset that holds a list of colors and can be created from the Assets menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class ColorPalette : ScriptableObject
{
	public Color[] colors;
}
