/*
 * Animates a laser line. A looping sequence fades its material between 0.25 and full alpha, about
 * 0.27 s each way, while Update scrolls the texture 5 units per second along x.
 */
using UnityEngine;
using DG.Tweening;

public class ObstacleLaser : MonoBehaviour {
    public LineRenderer effect;
    // Use this for initialization
    public void Start () {
        Sequence sequence = DOTween.Sequence();
        sequence.SetLoops(-1);
        sequence.Append(effect.material.DOFade(0.25f, 0.272727f).SetEase(Ease.Flash));
        sequence.Append(effect.material.DOFade(1, 0.272727f).SetEase(Ease.Flash));
    }
	
	// Update is called once per frame
	public void Update () {
        effect.material.mainTextureOffset += new Vector2(5f, 0) * Time.deltaTime;
    }
}
