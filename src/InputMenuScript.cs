/*
 * Static input helpers shared by every menu scene, with all state kept in static fields. The two
 * axis methods turn a held stick or arrow key into single steps. A step comes on the first frame
 * of a push and again after each 0.45 s of holding. The button methods each merge several keys and
 * gamepad buttons into one check that is true on the frame of release.
 */
using UnityEngine;

public class InputMenuScript : MonoBehaviour
{
		//original 0.45f
		private static float AXIS_LATENCY = 0.45f;
		//ninja's variables to use the joystick
		private static float yTimeDown;
		/// <summary>
		/// Hold state for the vertical axis: yDown marks that a push is already under way, and
		/// yTimeDown adds up how long it has been held since the last step.
		/// </summary>
		private static bool yDown;
		private static bool yUp;
		//ninja's variables to use the joystick
		private static float xTimeDown;
		private static bool xDown;
		/// <summary>
		/// Per-frame cache, so several calls in the same frame return one result and the hold time
		/// is added only once.
		/// </summary>
		private static int horizontalLastFrameIdx = 0;
		private static int horizontalLastAxis = 0;
		private static int verticalLastFrameIdx = 0;
		private static int verticalLastAxis = 0;

		// Use this for initialization
		void Start ()
		{		
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		/**Ninja's methods to get the axis of the joystick
	 **/
		public static void resetControls ()
		{
				// Clears the hold state so the next push counts as a fresh press and steps at
				// once; Input.ResetInputAxes also zeroes the axes.
				yTimeDown = 0;
				xTimeDown = 0;
				yDown = false;
				xDown = false;
				Input.ResetInputAxes ();
		}

		public static int joystickVerticalAxis ()
		{
				// Any later call in this frame gets the value the first call computed.
				if (Time.frameCount == verticalLastFrameIdx) {
						return verticalLastAxis;
				}
					
				verticalLastFrameIdx = Time.frameCount;
					
				// Unscaled time keeps the repeat delay working while Time.timeScale is 0.
				float deltaTime = Time.unscaledDeltaTime;
			
				if (Input.GetAxis ("Vertical") < 0) {
						if (yDown) {
								yTimeDown += deltaTime;

								// At 60 fps a held push gives -1, then 0 for about 27 frames until
								// the sum passes 0.45, then -1 again, and the count restarts from
								// 0.
								if (yTimeDown > AXIS_LATENCY) {
										yTimeDown = 0;
										verticalLastAxis = -1;
										return -1;
								}

								verticalLastAxis = 0;
								return 0;
								
						} else {
								// First frame of a push: step at once without waiting for the
								// delay.
								yDown = true;
								verticalLastAxis = -1;
								return -1;
						}
				} else if (Input.GetAxis ("Vertical") > 0) {
						if (yDown) {
								yTimeDown += deltaTime;
								
								if (yTimeDown > AXIS_LATENCY) {
										yTimeDown = 0;
										verticalLastAxis = 1;
										return 1;
								}
								
								verticalLastAxis = 0;
								return 0;								
						} else {
								yDown = true;
								verticalLastAxis = 1;
								return 1;
						}
				}
			
				// The axis is at rest, so the push has ended and the next push steps at once.
				yDown = false;
				yTimeDown = 0;
				verticalLastAxis = 0;
				return 0;
		}
	
		/// <summary>
		/// Same stepping as joystickVerticalAxis, for the Horizontal axis with its own hold and
		/// cache fields.
		/// </summary>
		public static int joystickHorizontalAxis ()
		{
				if (Time.frameCount == horizontalLastFrameIdx) {
						return horizontalLastAxis;
				}
				
				horizontalLastFrameIdx = Time.frameCount;
			
				float deltaTime = Time.unscaledDeltaTime;
		
				if (Input.GetAxis ("Horizontal") < 0) {
						if (xDown) {
								xTimeDown += deltaTime;
								
								if (xTimeDown > AXIS_LATENCY) {
										xTimeDown = 0;
										horizontalLastAxis = -1;
										return -1;
								}
								
								horizontalLastAxis = 0;
								return 0;								
						} else {
								xDown = true;
								horizontalLastAxis = -1;
								return -1;
						}
				} else if (Input.GetAxis ("Horizontal") > 0) {
						
						if (xDown) {
								xTimeDown += deltaTime;
								
								if (xTimeDown > AXIS_LATENCY) {
										xTimeDown = 0;
										horizontalLastAxis = 1;
										return 1;
								}
								
								horizontalLastAxis = 0;
								return 0;
								
						} else {
								xDown = true;
								horizontalLastAxis = 1;
								return 1;
						}
				}
			
				xDown = false;
				xTimeDown = 0;
				horizontalLastAxis = 0;
				return 0;
		}

		public static bool joystickUp ()
		{
				return false;
		}

		/// <summary>
		/// Uses GetKeyUp and GetButtonUp, so it is true only on the frame the key or button is
		/// released.
		/// </summary>
		public static bool confirmedMenuButton ()
		{
				// z (padrao de fliperama), espaco, enter key, kp_enter, e atirar (botao da gamepad)
				return Input.GetKeyUp (KeyCode.Z)
						|| Input.GetKeyUp (KeyCode.Space)
						|| Input.GetKeyUp (KeyCode.Return)
						|| Input.GetKeyUp (KeyCode.KeypadEnter) 
						|| Input.GetButtonUp ("Atirar");
		}

		/**
	 * start (z - padrao de fliperama, space, enter key, kp_enter, ou botao de start da gamepad)
	 */
		public static bool startButton ()
		{
				// botao start da gamepad volto a mexer funcionando
				return Input.GetKeyUp (KeyCode.Z)
						|| Input.GetKeyUp (KeyCode.Space)
						|| Input.GetKeyUp (KeyCode.Return)
						|| Input.GetButtonUp ("Start")
						|| Input.GetKeyUp (KeyCode.Escape);
		}

		/**
	 * backMenuButton (esc, ou botao de voltar)
	 */
		public static bool backMenuButton ()
		{
				// Escape is also accepted by startButton, so one Escape release satisfies both
				// checks.
				return Input.GetKeyUp (KeyCode.Escape) || Input.GetButtonUp ("Cancelar");
		}

		public static bool getShotButton ()
		{
				return Input.GetButtonUp ("Atirar");
		}

		/// <summary>
		/// True on every frame the button is held, unlike getShotButton, which is true only on the
		/// frame of release.
		/// </summary>
		public static bool getHoldShotButton ()
		{
				return Input.GetButton ("Atirar");
		}
}
