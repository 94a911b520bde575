/*
 * Holds inspector references to a tutorial panel's icon, four text labels and its skip and OK
 * buttons.
 */
using UnityEngine;

public class basic_tut : MonoBehaviour
{
    public UI2DSprite _mainIcon;
    public UILabel _titleText;
    public UILabel _subTitleText;
    public UILabel _descriptionText;
    public UILabel _descriptionText2;
    public GameObject _skipButton;
    public GameObject _okButton;
    public GameObject _okButtonLastTut;
}
