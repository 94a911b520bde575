using UnityEngine;

/// <summary>
/// Drives a UICenterOnChild picker; exactly one of the three auto-change flags is expected to be
/// set, checked in the order colour, effect, background.
/// </summary>
public class gridCenterAction : MonoBehaviour {

	public bool _barColorAutoChange;
    public bool _barEffectAutoChange;
    public bool _bgColorAutoChange;
    private UICenterOnChild _uic;
    private Bar _bar;
    public shopManager _sm;

    private GameObject _previouslyCenteredObject;
    
	void Start ()
    {
        // Requires a UICenterOnChild on this object and a scene object named "Bar" with a Bar
        // component.
        _uic = GetComponent<UICenterOnChild>();
        _bar = GameObject.Find("Bar").GetComponent<Bar>();

        // Child order must match the bar's colour and particle indices, since the current index
        // picks the child directly; an index past the child count throws.
        if (_barColorAutoChange)
        {
            //Odpowiada za Bardzo w opcjach nr 2
            _previouslyCenteredObject = transform.GetChild(_bar._currentBarColor).gameObject;
        }
        else
        if (_barEffectAutoChange)
        {
            //odpowiada za bardzo w opcjach nr 3
            _previouslyCenteredObject = transform.GetChild(_bar._currentParticleMaterial).gameObject;
        }
        else
        if (_bgColorAutoChange)
        {
            //odpowiada za bghat
            _previouslyCenteredObject = transform.GetChild(_sm._currentSkin).gameObject;
            // Only the background picker is centred on start; the bar pickers just record their
            // current child.
            _uic.CenterOn(_previouslyCenteredObject.transform);
        }
	}
	
	void Update ()
    {
        // Nothing is centred while the picker is scrolling, so no choice is applied until it
        // settles.
        if (_uic.centeredObject == null)
            return;

        //ten if nie pozwala na cokolwiek kiedy obiekt jest w centrum bo wtedy jest error i nie dziala
        if (_previouslyCenteredObject == _uic.centeredObject.gameObject)
            return;

        // Stored before applying so a child stays applied once and is not reapplied every frame.
        _previouslyCenteredObject = _uic.centeredObject.gameObject;

        if (_barColorAutoChange)
        {
            if (_uic.centeredObject == null)
                return; 
            //odpowiada za bardzo w opcjach nr 2

            _bar.SwitchBarColor(_uic.centeredObject.gameObject);
        }
        else
        if (_barEffectAutoChange)
        {
            if (_uic.centeredObject == null)
                return;

            //odpowiada za bardzo w opcjach nr 3

            _bar.SwitchBarParticle(_uic.centeredObject.gameObject);
        }
        else
        if (_bgColorAutoChange)
        {
            if (_uic.centeredObject == null)
                return;

            // A child name that is not a number leaves result at 0.
            int result = 0;
            int.TryParse(_uic.centeredObject.gameObject.name, out result);

            Debug.Log(_uic.centeredObject.gameObject.name);
            //odpowiada za bghat
        }
    }
}
