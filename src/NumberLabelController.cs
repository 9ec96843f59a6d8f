/*
 * Draws an integer as a fixed row of digit sprites, with optional comma sprites every three
 * digits. The first SetNumber call builds one child sprite per digit, plus commas, laid out left
 * to right. Later calls only swap and resize the digit sprites. Update copies the public alpha to
 * one digit per frame, cycling through them.
 */
using UnityEngine;

/// <summary>
/// number label made of digit sprites
/// </summary>
public class NumberLabelController : MonoBehaviour {
	[SerializeField] private Sprite[] numberSprites;
	[SerializeField] private Sprite commaSprite;
	[SerializeField] private int length;
	[SerializeField] private int size;
	[SerializeField] private int width;
	[SerializeField] private string layerName = "3D UI";
	public float alpha = 1f;

	private UI2DSprite[] renderers;
	private float baseSize;
	private int alphaSeq;

	public void SetNumber(int v) {
		if (renderers == null) {
			UIWidget baseWidget = GetComponent<UIWidget>();
			renderers = new UI2DSprite[length];
			int x = 0;
			for (int i = 0; i < length; ++i) {
				baseSize = numberSprites[0].bounds.size.y;
				// A comma goes before digit i when the digits remaining, counting i, are a
				// multiple of three; e.g. length 7 puts commas before i=1 and i=4, giving
				// d,ddd,ddd.
				if ((length - i) % 3 == 0 && i > 0 && commaSprite != null) {
					// comma
					GameObject o = new GameObject();
					o.layer = LayerMask.NameToLayer(layerName);
					o.transform.parent = transform;
					UI2DSprite obj = o.AddComponent<UI2DSprite>();
					obj.sprite2D = commaSprite;
					obj.pivot = UIWidget.Pivot.Left;
					// Sizes scale sprite bounds by size over the zero digit's height, so the zero
					// digit is exactly size tall.
					obj.SetDimensions((int)(size * obj.sprite2D.bounds.size.x / baseSize),
						(int)(size * obj.sprite2D.bounds.size.y / baseSize));
					obj.depth = baseWidget.depth;
					o.transform.localPosition = new Vector3(x, 0, 0);
					o.transform.localScale = Vector3.one;
					x += (int)(size * obj.sprite2D.bounds.size.x / baseSize);
				}
				// number
				GameObject g = new GameObject();
				g.layer = LayerMask.NameToLayer(layerName);
				g.transform.parent = transform;
				renderers[i] = g.AddComponent<UI2DSprite>();
				renderers[i].pivot = UIWidget.Pivot.BottomLeft;
				renderers[i].depth = baseWidget.depth;
				g.transform.localPosition = new Vector3(x, 0, 0);
				g.transform.localScale = Vector3.one;
				x += width;
			}
		}

		// Digits fill from the rightmost renderer leftward, taking v % 10 each step; e.g. 1234 at
		// length 6 shows 001234, and digits beyond length are dropped.
		for (int i = 0; i < renderers.Length; ++i) {
			UI2DSprite obj = renderers[renderers.Length - i - 1];
			obj.sprite2D = numberSprites[v % 10];
			obj.SetDimensions((int)(size * obj.sprite2D.bounds.size.x / baseSize),
				(int)(size * obj.sprite2D.bounds.size.y / baseSize));
			v /= 10;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		if (renderers != null) {
			// Only one digit is updated per frame, so a new alpha takes length frames to reach
			// every digit.
			renderers[alphaSeq].alpha = alpha;
			if (++alphaSeq >= renderers.Length) {
				alphaSeq = 0;
			}
		}
	}
}
