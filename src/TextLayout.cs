/*
 * Sizes a LayoutElement to fit a Text. For each enabled axis, the preferred size becomes the base
 * value plus the text's preferred size. It is recalculated whenever the text marks its layout
 * dirty, and once more after Start's yield.
 */
using UnityEngine.UI;

[UnityEngine.AddComponentMenu("Foundation/uGUI/TextLayout")]
public class TextLayout : UnityEngine.MonoBehaviour {
	public bool heightLayout;
	public bool widthLayout;
	
	public LayoutElement Element;
	public Text Text;

	public int BaseWidth;
	public int BaseHeight;

	private System.Collections.IEnumerator Start() {
		this.Text.RegisterDirtyLayoutCallback(this.Recalculate);

		yield return 0.2f;

		this.Recalculate();
	}

	[UnityEngine.ContextMenu("Recalculate")]
	private void Recalculate() {
		if (this.widthLayout) {
			// Example: BaseWidth 20 and a text preferred width of 100 give 120.
			this.Element.preferredWidth = this.BaseWidth + this.Text.preferredWidth;
		}

		if (this.heightLayout) {
			this.Element.preferredHeight = this.BaseHeight + this.Text.preferredHeight;
		}
	}
}
