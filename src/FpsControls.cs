/*
 * Turns touch or mouse input into first-person looking and movement through a CharacterController.
 * Each Update, touches that start on the left half of the screen drive a virtual stick
 * (LeftFingerInput), and touches on the right half add look deltas; with KeyControls, mouse
 * movement drives the view instead. Rotation builds up in RotationX/RotationY and is applied by
 * Slerp to the body's yaw and CameraPivot's pitch, or replaced by aiming at PlayerViewController's
 * near animal. Movement is either walking with gravity and jumps, or swimming along the camera. A
 * timer plays step sounds, counts steps and updates the in-house flag. Jump is cleared at the end
 * of each frame.
 */
using Assets.Scripts.Models;
using UnityEngine;

public class FpsControls : MonoBehaviour
{
	/// <summary>
	/// Скорость ходьбы
	/// </summary>
	public float Speed = 4;

	/// <summary>
	/// База, от которой считается угол, соответствующий максимуму поворота мыши/элемента управления камерой.
	/// </summary>
	public int MoveStickDiff = 100;

	/// <summary>
	/// Pitch limits in degrees; applied to RotationY only when auto-aim is not active.
	/// </summary>
	public int MinimumY = -20;
	public int MaximumY = 20;
	public float SpeedRotation = 25.0f;               //скорость вращения игрового персонажа
	/// <summary>
	/// Used as the Slerp fraction per frame rather than as a duration: 0.1 covers a tenth of the
	/// remaining angle on each Update.
	/// </summary>
	public float TimeRotation = 0.1f;                   //время, затрачиваемое на полный разворот игрового персонажа

	/// <summary>
	/// Контроллер головы. не поворачивается по горизонтали.
	/// Передает только наклоны камеры.
	/// </summary>
	public Transform CameraPivot;

	//движевой старый метод
	public float SensivityMult = 0;
	public float MovementOriginX = 0;
	public float MovementOriginY = 0;
	public Vector2 LeftFingerCenter;
	/// <summary>
	/// Offset of the left finger from where it first touched, after sensitivity scaling.
	/// </summary>
	public Vector2 MDiff = new Vector2(0, 0);
	public Vector2 LeftFingerInput = new Vector2(0, 0);
	public Vector2 RightFingerInput = new Vector2(0, 0);
	public GUITexture MoveOutline;
	public GUITexture MovePad;
	public float SpeedAmount = 0.0f;
	/// <summary>
	/// Lets UpdateMovementAnimation run only when SpeedAmount changes, not every frame.
	/// </summary>
	private float _prevSpeedAmount = 0.0f;
	public float RotationX;
	public float RotationY;
	public float OriginalRotation;
	public Vector3 MoveDirection = new Vector3();
	//~движевой старый метод

	//дабл джамп
	private const float _jumpSpeed = 15;
	/// <summary>
	/// Set from outside and cleared at the end of every Update, so a press acts for one frame only.
	/// </summary>
	public bool Jump = false;
	private bool _jumpingEnabled = true;
	/// <summary>
	/// Becomes true once the air jump is used and resets when grounded, allowing one extra jump per
	/// airtime.
	/// </summary>
	private bool _doubleJump = false;
	private bool _canJump = true;
	/// <summary>
	/// Jump and fall velocity added on top of the input movement; its y part builds up gravity
	/// while airborne.
	/// </summary>
	private Vector3 _velocityJ;
	//~дабл джамп

	public bool Locked = false;

	//Плавание
	public bool SwimMode = false;
	/// <summary>
	/// InWaterMode and UnderWaterMode come from outside; _isSwimming is derived from them each
	/// Update.
	/// </summary>
	public bool UnderWaterMode = false;
	public bool InWaterMode = false;
	private bool _isSwimming = false;
	//~плавание

	public bool RunMode
	{
		get { return _runMode; }
		set
		{
			_runMode = value;
			// Turning run mode on forces the stick to full forward (0,1); turning it off zeroes
			// the stick.
			LeftFingerInput = RunMode ? new Vector2(0.0f, 1.0f) : new Vector2(0.0f, 0.0f);
		}
	}
	private bool _runMode = false;

	private Transform _thisTransform;
	private CharacterController _character;
	public bool KeyControls = false;

	private PlayerViewController _playerViewController;

	public Animation MainCameraFootStepAnimation;

	private Vector3 _cameraVelocity;
	private Vector3 _velocity;
	private Vector3 _currentMousePos;
	private Vector3 _prevMousePos;

	void Start()
	{
		_thisTransform = GetComponent<Transform>();
		_character = GetComponent<CharacterController>();
		_playerViewController = GetComponent<PlayerViewController>();
		// Starting yaw; RotationX is added to it, so RotationX 90 faces a quarter turn right of
		// the spawn rotation.
		OriginalRotation = _thisTransform.rotation.eulerAngles.y;
	
		Jump = false;
		_doubleJump = false;

		_prevMousePos = Input.mousePosition;
		_currentMousePos = Input.mousePosition;
	}

	/// <summary>
	/// A value of -1 marks a finger slot as free.
	/// </summary>
	private int _rightFingerId = -1;
	/// <summary>
	/// Holds -1 when no movement finger is down; a new left-half touch takes over the slot even if
	/// one is held.
	/// </summary>
	private int _leftFingerId = -1;
	private GUITexture _jumpButton;
	private bool _doubleJumpingEnabled;

	/// <summary>
	/// Seconds left before the next step or swim sound; it counts down only while moving forward or
	/// back.
	/// </summary>
	private float _stepSoundTime = 0;

	void Update()
	{
		if (Locked) return;

		if (!KeyControls)
		{
			//определение позиций пальцев на экране игрового устройства
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					// The side is decided only when the touch begins, so a finger that later
					// crosses the middle keeps its role.
					if (touch.position.x < Screen.width / 2)
					{
						_leftFingerId = touch.fingerId;
						LeftFingerCenter = touch.position;
					}
					else
					{
						_rightFingerId = touch.fingerId;
					}
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					if (touch.fingerId == _leftFingerId)
					{
						if (!RunMode)
						{
							if (_leftFingerId == touch.fingerId)
							{
								// With SensivityMult 0 and MoveStickDiff 100, a drag of (30,40)
								// has length 50, which gives 50% and input (0.3,0.4). A drag of
								// length 200 is capped at 100% and gives a unit vector.
								MDiff = touch.position - LeftFingerCenter;
								MDiff += MDiff * SensivityMult;

								float stickPercent = MDiff.magnitude * 100 / MoveStickDiff;

								if (stickPercent > 100) stickPercent = 100;

								LeftFingerInput = MDiff.normalized * stickPercent / 100;
							}
						}
						else
						{
							LeftFingerInput = new Vector2(0, 1);
						}
					}
					else if (_rightFingerId == touch.fingerId)
					{
						// The finger's movement this frame, scaled by (1 + SensivityMult) and
						// smoothDeltaTime.
						RightFingerInput = (touch.deltaPosition + touch.deltaPosition * SensivityMult) * Time.smoothDeltaTime;
					}
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					// Lifting a finger clears only that finger's input, so the other finger keeps
					// working.
					if (touch.fingerId == _leftFingerId)
					{
						_leftFingerId = -1;
						LeftFingerInput = new Vector2(0.0f, 0.0f);
					}

					if (touch.fingerId == _rightFingerId)
					{
						_rightFingerId = -1;
						RightFingerInput = new Vector2(0.0f, 0.0f);
					}
				}
			}
		}
		else
		{
			// In key mode this sets the stick only while running; otherwise LeftFingerInput keeps
			// its last value.
			if (RunMode)
			{
				LeftFingerInput = new Vector2(0, 1);
			}
		}

		if (!KeyControls)
		{
			// RotationX has no bounds; RotationY is clamped below only when not auto-aiming.
			RotationX += RightFingerInput.x * SpeedRotation;
			RotationY += RightFingerInput.y * SpeedRotation;
			// Each move turns the view once, so a finger held still turns it no further.
			RightFingerInput = new Vector2(0.0f, 0.0f);
		}
		else
		{
			// The mouse's pixel movement is added as is, without SpeedRotation.
			_currentMousePos = Input.mousePosition;
			var moveDiff = _currentMousePos - _prevMousePos;
			RotationX += moveDiff.x;
			RotationY += moveDiff.y;
			_prevMousePos = _currentMousePos;
		}

		Vector3 autoAimDirection = Vector3.zero;
		// Auto-aim takes effect only when it is on and an animal is near.
		if (_playerViewController.AutoAimMode && _playerViewController._nearAnimal != null)
		{
			autoAimDirection = _playerViewController._nearAnimal.gameObject.transform.position - CameraPivot.transform.position;
			autoAimDirection = Vector3.Normalize(autoAimDirection);
		}
		if (!_playerViewController.AutoAimMode || _playerViewController._nearAnimal == null)
		{
			// Clamping before the Slerp keeps pitch within -20..20 by default; RotationY is
			// negated so a positive value tilts the view up.
			RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);		//сделать наклон камеры немного ограниченным	
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, OriginalRotation + RotationX, 0), TimeRotation); //горизонтальный поворот
			CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation, Quaternion.Euler(-RotationY, 0, 0), TimeRotation); //вертикальный наклон
		}
		else
		{
			// Points the pivot straight at the animal with no smoothing, while the accumulated
			// rotation stays unused until auto-aim ends.
			CameraPivot.forward = autoAimDirection;
		}

		// Проверка положения игркоа - в воде или над водой.
		if (InWaterMode)
		{
			// Going under the water starts swimming. After surfacing, swimming continues until the
			// controller is grounded, and leaving the water ends it at once.
			if (UnderWaterMode)
			{
				// В воде.
				_isSwimming = true;
			}
			else if (_isSwimming && _character.isGrounded)
			{
				_isSwimming = false;
			}
		}
		else
		{
			_isSwimming = false;
		}

		if (!_isSwimming)
		{
			//движение dir-up/down/left/right - 180/360/90/270
			if (!_playerViewController.AutoAimMode || _playerViewController._nearAnimal == null)
			{
				// Stick x/y map to local x/z and are turned into world space by the body's yaw.
				MoveDirection = _thisTransform.TransformDirection(new Vector3(LeftFingerInput.x, 0, LeftFingerInput.y));
			}
			else
			{
				// Under auto-aim, forward and back move along the direction to the animal,
				// including its vertical part; sideways input is ignored.
				MoveDirection = autoAimDirection * LeftFingerInput.y;
			}

			// SpeedAmount is measured before gravity and jump velocity are added, so it reflects
			// input speed only.
			MoveDirection *= Speed;

			// Высчитываем SpeedAmount для анимаций
			SpeedAmount = MoveDirection.magnitude;
			if (_prevSpeedAmount != SpeedAmount)
			{
				if (_playerViewController != null)
					_playerViewController.UpdateMovementAnimation();
				
				_prevSpeedAmount = SpeedAmount;
			}

			// Gravity is added as a fixed amount each frame rather than built up, which keeps
			// pressing the controller toward the ground.
			MoveDirection += Physics.gravity;

			//дабл джамп
			if (_character.isGrounded)
			{
				_doubleJump = false;

				// A ground jump keeps a third of the current velocity as inertia and sets the
				// upward speed to 15.
				if (Jump && _jumpingEnabled)
				{
					// Apply inertia
					_velocityJ = _character.velocity / 3;
					_velocityJ.y = _jumpSpeed;
				}
				else
				{
					_velocityJ = new Vector3(0, 0, 0);
				}
			}
			else
			{
				if (!_doubleJump && Jump && _doubleJumpingEnabled)
				{
					// Apply inertia
					_velocityJ = _character.velocity / 3;
					_velocityJ.y = _jumpSpeed;
					_doubleJump = true;
				}

				// Apply gravity
				_velocityJ.y += Physics.gravity.y * Time.smoothDeltaTime;
			}
		} else
		{
			//движение dir-up/down/left/right - 180/360/90/270
			if (!_playerViewController.AutoAimMode || _playerViewController._nearAnimal == null)
			{
				// Swimming follows the camera's facing, so looking down dives and looking up
				// rises.
				MoveDirection = CameraPivot.transform.forward.normalized;
			}
			else
			{
				MoveDirection = autoAimDirection;
			}

			if(!UnderWaterMode) {
				// Игрок плавает на поверхности.
				if(MoveDirection.y > -0.2f) {
					MoveDirection.y = 0;
				}
				MoveDirection.Normalize();
			}

			// A jump or fall into the water carries no velocity into the swim.
			_velocityJ = new Vector3(0, 0, 0);

			// Backward input is dropped, so swimming goes forward only, at half the walking speed.
			if (LeftFingerInput.y < 0)
				LeftFingerInput.y = 0;

			MoveDirection *= Speed * 0.5f * LeftFingerInput.y;
		}

		// Apply inertia
		MoveDirection += _velocityJ;
		
		// Двигаем игркоа физическим контроллером.
		_character.Move(MoveDirection * Time.smoothDeltaTime);

		// With Speed 4, the interval is 4 s underwater, 3 / 4 = 0.75 s at the surface and 0.5 s on
		// land.
		if (LeftFingerInput.y != 0 && Speed > 0) {
			if (_stepSoundTime <= 0) {
				if (UnderWaterMode) {
					// Под водой.
					_playerViewController.GameManager.SoundManager.PlaySound("breathing_underwater", null, 1.0f);
					_stepSoundTime = Speed;
				} else if (InWaterMode) {
					// На поверхности воды.
					_playerViewController.GameManager.SoundManager.PlaySound("swimming");
					_stepSoundTime = 3 * 1 / Speed;
				} else {
					if (_character.isGrounded)
					{
                        
                        // Each grounded step adds one to a count stored in PlayerPrefs and reports
                        // the new total to Achievements.
                        int amountSteps = PlayerPrefs.GetInt("AmountMadeSteps", 0)+1;
                        PlayerPrefs.SetInt("AmountMadeSteps", amountSteps);
                        Assets.Scripts.Models.Achievements.ChangeAmountMadeSteps(PlayerPrefs.GetInt("AmountMadeSteps"));

						_playerViewController.GameManager.SoundManager.PlaySound("ground_step_" + Random.Range(0, 2), null, 0.5f);
						MainCameraFootStepAnimation.Play("PlayerFootStep");
						RaycastHit hit;
						// Casts a ray 10 units down; InHouse is true only when the hit collider is
						// tagged "HomeFloor".
						if (Physics.Raycast(transform.position, -Vector3.up, out hit, 10) && hit.collider.gameObject.tag == "HomeFloor")
						{
							_playerViewController.InHouse = true;
						} else
							_playerViewController.InHouse = false;
					}
					// На суше.
					_stepSoundTime = 0.5f;
				}
			}
			else {
				_stepSoundTime -= Time.deltaTime;
			}
		}

		// Consumes the jump request so it cannot fire again on the next frame.
		Jump = false;
	}

}
