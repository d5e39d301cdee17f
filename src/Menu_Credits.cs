/*
 * Credits screen that fills its localized text entries when shown and scrolls their parent upward
 * each frame, wrapping back to the bottom.
 */
using UnityEngine;

public class Menu_Credits : ELEZ_Menu
{

	public Transform	Scroll;		// UIの親オブジェクト
	public float	ScrollSpeed;
	public SpriteText	Title;
	public SpriteText[]	Texts;

#region overrides ELEZ_Menu

	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);

		// クレジット・テキスト設定
		Title.Text = GameStrings.GetString("Credits_Title");
		for (int i = 0; i < Texts.Length; i++) {
			// Keys run Credits_Text_000, Credits_Text_001 and so on; a text with no matching
			// string is hidden.
			GameString aString = GameStrings.GetGameString(string.Format("Credits_Text_{0:000}", i));
			if (aString != null) {
				Texts[i].Hide(false);
				Texts[i].Text = aString;
			} else {
				Texts[i].Hide(true);
			}
		}
	}

#endregion

#region

	private void Update()
	{
		if (!IsBoot()) {
			return;
		}
		if (!IsEnable()) {
			return;
		}

		Vector3 aPosition = Scroll.localPosition;
		// Movement is fixed per frame, not per elapsed second: a ScrollSpeed of 60 moves 2 units
		// each frame.
		aPosition.y += ScrollSpeed * (1.0f / 30.0f);

		UI_Area aArea = Scroll.GetComponent<UI_Area>();
		// Once the bottom edge passes half the base height, the list restarts half the base height
		// below centre.
		if(aPosition.y - aArea.Size.y > (GUIManager.GetBasedResolution().y * 0.5f)) {
			aPosition.y = (0 - (GUIManager.GetBasedResolution().y * 0.5f));
		}

		Scroll.localPosition = aPosition;
	}

#endregion

}
