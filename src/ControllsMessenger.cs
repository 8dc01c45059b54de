/*
 * Connects the on-screen control buttons to the race car controller, which is fetched lazily from
 * RaceManager. Start assigns each button's on and off delegates to handlers that set the car's
 * rotation and turbo flags or fire a rocket. Each frame, Update enables or disables turbo and
 * rocket buttons depending on whether each module's barrel value is below 1. Update also clears
 * the isPresed latch once no rocket button is held, so that one hold fires only one rocket.
 */
using UnityEngine;

public class ControllsMessenger : MonoBehaviour {

	private const int n = 4;
	private Car2DController _car;
	private Car2DController Car
	{
		get
		{
			if(_car == null)
			{
				// The controller is cached once it is found, but while RaceManager still returns
				// null the lookup runs again on every access.
				_car = RaceManager.instance.carController;
			}

			return _car; 
		}
	}
	public bool isPresed;

	public IGUIControllsButton[] buttonsTurbo = new IGUIControllsButton[ControllsMessenger.n];
	public IGUIControllsButton[] buttonsRocket = new IGUIControllsButton[ControllsMessenger.n];
	/// <summary>
	/// The rotation arrays hold n - 1 = 3 buttons while turbo and rocket hold 4, which is why Start
	/// loops over them by Length.
	/// </summary>
	public IGUIControllsButton[] rotateLeft = new IGUIControllsButton[ControllsMessenger.n - 1];
	public IGUIControllsButton[] rotateRight = new IGUIControllsButton[ControllsMessenger.n - 1];
	Vector3 rot = new Vector3(.5f, .5f, 0);
	// Use this for initialization
	public void Start () {
		for (int i = 0; i < ControllsMessenger.n; i++) 
		{
			buttonsTurbo[i].on = TurboOn;
			buttonsTurbo[i].off = TurboOff;
		}
        for (int i = 0; i < ControllsMessenger.n; i++)
        {
			buttonsRocket[i].on = RocketOn;
		}


        for (int i = 0; i < rotateLeft.Length; i++)
        {
			AddEvent(rotateLeft[i]);
		}
        for (int i = 0; i < rotateRight.Length; i++)
        {
			AddEvent(rotateRight[i]);
		}
	}

	public void AddEvent(IGUIControllsButton b)
	{
		// The lambda captures b, so each button passes its own GameObject, and Rot picks the
		// direction from that object's name.
		b.on = () => {
            Rot(b.gameObject);
        };
		b.off = () => {
            StopRot();
        };
	}

	public void Rot(GameObject go)
	{
		if (Car != null && Car.Enabled) 
		{
			// A button named anything other than "Left" or "Right" leaves rotationUse unchanged.
			if (go.name == "Left")
			{
				Car.rotationUse = -1;
			}
			else if (go.name == "Right")
			{
				Car.rotationUse = 1;
			}
		}
	}

	public void StopRot()
	{
		if (Car != null && Car.Enabled) 
		{
			Car.rotationUse = 0;
		}
	}

	public void TurboOn()
	{
		if (Car != null && Car.TurboModule.Enabled) 
		{
			Car.turboUse = true;
		}
    }

    public void TurboOff()
    {
        if (Car != null && Car.TurboModule.Enabled)
        {
            Car.turboUse = false;
        }
    }

    public void RocketOn()
	{
		// After a shot, isPresed blocks further firing, even from another rocket button, until
		// Update sees no rocket button in the Pressed state.
		if (Car != null && Car.WeaponModule.Enabled && !isPresed)
        {
			Car.Fire();
			isPresed = true;
		}
	}

    private void Update()
    {
        #region Case/ show/hide buttons

        // Below 1, every turbo button not currently Pressed is disabled in the same frame, so a
        // held button stays enabled.
        if (Car.TurboModule.barrel.Value < 1)
        {
            for (int i = 0; i < n; i++)
            {
                if (buttonsTurbo[i].state != IGUIControllsButton.State.Pressed)
                {
                    buttonsTurbo[i].DisableBtn();
                }
            }
        }
        else
        {
            for (int i = 0; i < n; i++)
            {
                if (buttonsTurbo[i]._enabled == false)
                {
                    // Only the first disabled button is re-enabled each frame, and if it still
                    // reports _isPressed, onPress is replayed so turbo resumes without a new
                    // touch.
                    buttonsTurbo[i].EnableBtn();
                    if (buttonsTurbo[i]._isPressed)
                    {
                        buttonsTurbo[i].onPress();
                    }
                    break;
                }
            }
        }
        if (Car.WeaponModule.barrel.Value < 1)
        {
			for (int i = 0; i < n; i++)
			{
				if (buttonsRocket[i]._enabled)
				{
					buttonsRocket[i].DisableBtn();
                    // Only one rocket button is disabled per frame, and the same holds for
                    // enabling below.
                    break;
				}
			}
		}
		else
		{
			for (int i = 0; i < n; i++)
			{
				if (!buttonsRocket[i]._enabled)
                {
				    buttonsRocket[i].EnableBtn();
                    break;
				}
			}
		}
        #endregion

        #region Case/ allow fire sooting

        bool isAnyPressed = false;
        for (int i = 0; i < n; i++)
        {
            if (buttonsRocket[i].state == IGUIControllsButton.State.Pressed)
            {
                isAnyPressed = true;
                break;
            }
        }

        // Resetting isPresed here lets RocketOn fire again on the next press.
        if (isAnyPressed == false)
        {
            isPresed = false;
        }
        #endregion
    }
}
