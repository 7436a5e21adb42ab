/*
 * Holds a level's two grid tint colors and the three shared materials they apply to. Setting
 * GridColor or OuterGridColor stores the value and writes it into the shared materials' tint or
 * emission. One frame after start, each mesh renderer using inner or outer gets its own tinted
 * material copy. Each particle renderer using particles gets its emission set.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using AdvancedInspector;

public class LevelStyle : MonoBehaviour {
	
    [Group("References")]
    [Expandable(false)]
    public Material inner;
    [Group("References")]
    [Expandable(false)]
    public Material outer;
    [Group("References")]
    [Expandable(false)]
    public Material particles;

    [SerializeField][HideInInspector]
	public Color gridColor = new Color(184 / 256f, 65 / 256f, 1f, 64 / 256f);
    [ColorPalettePicker("Color Palette"), Inspect, System.Xml.Serialization.XmlIgnore]
    public Color GridColor {
        get {
            return gridColor;
        }
        set {
            gridColor = value;
            SetGridColor(value);
        }
    }

    [SerializeField][HideInInspector]
    public Color outerGridColor = new Color(105 / 256f, 1f, 255 / 256f, 139 / 256f);
    [ColorPalettePicker("Color Palette"), Inspect, System.Xml.Serialization.XmlIgnore]
    public Color OuterGridColor
    {
        get
        {
            return outerGridColor;
        }
        set
        {
            outerGridColor = value;
            SetOuterGridColor(value);
        }
    }

    private void SetGridColor(Color value) {
        inner.SetColor("_TintColor", value);
    }

    private void SetOuterGridColor(Color value)
    {
        outer.SetColor("_TintColor", value);
        particles.SetColor("_EmissionColor", value);
    }

	public IEnumerator Start() {

		// Waits one frame so the scan also sees renderers created during the first frame.
		yield return null;

		foreach (MeshRenderer renderer in GameObject.FindObjectsOfType<MeshRenderer>()) {
			// Matching is done by sharedMaterial. Once ApplyColor assigns a copy, that renderer no
			// longer matches outer, so each renderer is tinted at most once.
			if (renderer.sharedMaterial == inner) {
                ApplyColor(renderer, GridColor);
			}
			if (renderer.sharedMaterial == outer) {
                ApplyColor(renderer, OuterGridColor);
			}
		}

        foreach (ParticleSystemRenderer renderer in GameObject.FindObjectsOfType<ParticleSystemRenderer>())
        {
            if (renderer.sharedMaterial == particles)
            {
                renderer.material.SetColor("_EmissionColor", OuterGridColor);
            }
        }
    }

	static void ApplyColor(MeshRenderer meshRenderer, Color color) {
		// Builds a new material from the renderer's own material, tints it and assigns it back, so
		// the tint stays on this renderer.
		var copy = new Material(meshRenderer.material);
		copy.SetColor("_TintColor", color);
		meshRenderer.material = copy;
	}
}
