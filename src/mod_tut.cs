/*
 * Holds NGUI sprite and label references assigned in the Inspector; the class has no methods of
 * its own.
 */
using UnityEngine;

public class mod_tut : MonoBehaviour {
	public UI2DSprite _mainIcon;

	public UILabel _titleText;
	public UILabel _subTitleText;
	public UILabel _descriptionText;
	public UILabel _descriptionTextHowToUnlock;
	public UI2DSprite _spped4Icon;
	public UI2DSprite _slow4Icon;
	public UILabel _kolo_Count;
}
