/*
 * Drives the player's car in a lane-based road game: each frame Update reads GamePlay.state, sets
 * the Rigidbody constraints, and while playing turns one input event into a boost, a brake or a
 * lane change, passing a target lane and a smoothed speed to CarController. Boost and brake are
 * timed states that fall back to Normal. Braking also shakes the car through a generated "Jitter"
 * child node, and repeated brakes can spawn a penalty car. Traffic collisions cost hit points
 * through Damage, which honours an invulnerability timer; the fatal hit disables steering, reports
 * the accident and throws the car with a computed spin. Start must run before Update and
 * collisions, because it fetches CarController and seeds hit points and speed.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerCar : MonoBehaviour
{
    public bool isEditorOnly = false;
    // params
    [SerializeField]
    private ObscuredInt hp = 1;
    [SerializeField]
    private ObscuredFloat invulnarabilityTimeAfterDamage = 10.0f;
    [SerializeField]
    private ObscuredFloat speedFilterTime = 0.1f;
    [SerializeField]
    private ObscuredFloat speedInKmH = 40.0f;
    [SerializeField]
    private ObscuredFloat speedInKmHBoost = 60.0f;
    [SerializeField]
    private ObscuredFloat boostTime = 1;
    [SerializeField]
    private ObscuredFloat speedInKmHBrakes = 20.0f;
    [SerializeField]
    private ObscuredFloat brakesTime = 1;
    [SerializeField]
    private ObscuredFloat jitterOnBreaksFreq = 100;
    [SerializeField]
    private ObscuredFloat jitterOnBreaksAmp = 0.2f;
    [SerializeField]
    private ObscuredFloat timeToLaneSwitch = 0.2f;
    [SerializeField]
	private ObscuredFloat firstDropProbability = 0f;

    [SerializeField]
    private ObscuredInt carClass = 1;
	[SerializeField]
	private ObscuredString title = "Машинка";

    [SerializeField]
    private Animator _hitsVfxPrefab;
    [SerializeField]
    private Vector3 _hitsVfxPosition;

    private Animator _animator;
    private Animator _hitsVfxAnimator;
    
    /// <summary>
    /// Runtime hit points, never below zero. IsDead is derived from it.
    /// </summary>
    private int _hp;
    /// <summary>
    /// Seconds of invulnerability left. It only counts down while GamePlay.state is PlayingGame.
    /// </summary>
    private float _invulnarabilityTimer;
    private float _speed;
    private StateVertical _stateVertical;
    /// <summary>
    /// Seconds left in the current Boost or Brakes state. A value below zero returns the car to
    /// Normal.
    /// </summary>
    private float _timeForVerticalStateReset;
    private CarRenderer _carRenderer;
    private float _jitterOnBreaks;
    private CarController _carController;
    private GamePlay.State _lastGameState;
    
    /// <summary>
    /// Created lazily by SetJitter. All other children are moved under it so that a single offset
    /// shakes the whole model.
    /// </summary>
    private Transform _jitterNode;

    /// <summary>
    /// Brake-penalty window: the count of brakes made while the timeout keeps running. When the
    /// timeout expires, Update clears the count.
    /// </summary>
    private float _brakesPenaltyTimeout;
    private int _sequentialBrakesCount;

    /// <summary>
    /// Reads the controller fetched in Start, so it depends on Start having run.
    /// </summary>
    public int CurrentLaneIndex { get { return _carController.ClosestLane; } }
    
    /// <summary>
    /// Returned in km/h, unlike _speed, which is in m/s.
    /// </summary>
    public float MaxSpeed { get { return speedInKmHBoost; } }

    /// <summary>
    /// Converts the internal m/s speed back to km/h; for example, 11.1 m/s × 3.6 ≈ 40.
    /// </summary>
    public float SpeedInKmH { get { return _speed * 3.6f; } }
	public float FirstDropProbability { 
		get {
			return firstDropProbability;
		}
	}
    public int CarClass { get { return carClass; } }
	public string Title { get { return title; } }

    public bool IsDead { get { return _hp <= 0; } }

    /// <summary>
    /// Compares against Epsilon so that a float leftover after the countdown does not count as
    /// active.
    /// </summary>
    public bool IsInvulnerable { get { return _invulnarabilityTimer > Mathf.Epsilon; } }

	public void SetInvulnarability(float time) {
		_invulnarabilityTimer = time;
	}
	
	public float GetInvulnarability() {
		return _invulnarabilityTimer;
	}

    /// <summary>
    /// Hides Object.name when accessed through PlayerCar and strips "(Clone)", so an instance such
    /// as "Car(Clone)" matches its prefab name "Car".
    /// </summary>
    public new string name
    {
        get
        {
            return gameObject.name.Replace("(Clone)", string.Empty);
        }
    }
    
    private Rigidbody _rigidbody;
    /// <summary>
    /// Fetches the Rigidbody on first use and reuses it afterwards.
    /// </summary>
    private Rigidbody cachedRigidbody
    {
        get
        {
            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }
            return _rigidbody;
        }
    }
    
    private enum StateVertical
    {
        Boost,
        Brakes,
        Normal,
    }
    
    private bool _siren;
    /// <summary>
    /// The setter acts only on a real change, then updates the animator's "siren" bool and the
    /// sound manager's flasher state together.
    /// </summary>
    public bool siren
    {
        get
        {
            return _siren;
        }
        set
        {
            if (_siren != value)
            {
                _siren = value;
                if (_animator)
                {
                    _animator.SetBool("siren", _siren);
                }
                SoundManager.instance.SetPlayerCarFlasherState(_siren);
            }
        }
    }
    
    void Start ()
	{
        _hp = hp;
		_stateVertical = StateVertical.Normal;
		_speed = speedInKmH / 3.6f;
		_carController = GetComponent<CarController>();
		// Starts in lane laneCount / 2 using integer division; for example, 5 lanes gives lane 2
		// and 4 lanes also gives lane 2.
		_carController.Init(Road.laneCount / 2, timeToLaneSwitch);
        _jitterOnBreaks = 0;

        _carRenderer = GetComponentInChildren<CarRenderer>();
		
		_animator = GetComponent<Animator>();

        if (_hitsVfxPrefab)
        {
            _hitsVfxAnimator = GameObject.Instantiate<Animator>(_hitsVfxPrefab);
            _hitsVfxAnimator.transform.parent = transform;
            _hitsVfxAnimator.transform.localPosition = _hitsVfxPosition;
            // The hits VFX starts at 0, meaning no damage shown.
            _hitsVfxAnimator.SetFloat("dmgPrec", 0f);
        }
        // Applies the constraints for the current state right away instead of waiting for the
        // first Update.
        UpdateRigidbodyConstraints();
	}
	
	/// <summary>
	/// Consumes at most one PlayerInput event per frame. It is only called from Update while
	/// playing.
	/// </summary>
	void UpdateInput()
	{
		var currentEvent = PlayerInput.instance.currentEvent;
		if (currentEvent == PlayerInputEvent.SpeedUp)
		{
			_timeForVerticalStateReset = boostTime;
			_stateVertical = StateVertical.Boost;

            SoundManager.instance.PlaySfx2D(SoundEffect.PlayerCarAccelerate);
		}
		else if (currentEvent == PlayerInputEvent.SlowDown)
		{
			_timeForVerticalStateReset = brakesTime;
			_stateVertical = StateVertical.Brakes;

            SoundManager.instance.PlaySfx2D(SoundEffect.PlayerCarBrakes);

            // Each brake raises the count. Reaching GamePlay.brakesPenaltyOnCount while not
            // invulnerable spawns a penalty car and resets the window. Otherwise the timeout is
            // restarted, so the count survives only if the next brake comes before it runs out. If
            // the threshold is reached during invulnerability, the count stays at or above it, and
            // the first brake after invulnerability ends triggers the penalty.
            _sequentialBrakesCount++;
            if (_sequentialBrakesCount >= GamePlay.instance.brakesPenaltyOnCount && !IsInvulnerable)
            {
                _sequentialBrakesCount = 0;
                _brakesPenaltyTimeout = 0f;
                if (TrafficGenerator.instance)
                {
                    TrafficGenerator.instance.SpawnPenaltyCar();
                }
            }
            else
            {
                _brakesPenaltyTimeout = GamePlay.instance.brakesPenaltyTimeout;
            }
        }
        else if (currentEvent == PlayerInputEvent.MoveLeft)
        {
            // A left move is accepted only while the desired lane is within one lane of the
            // closest lane. This lets input queue at most two lanes ahead of the car. For example,
            // with closest lane 2 and desired lane 1, the press sets desired to 0; a further press
            // sees a difference of 2 and is ignored.
            if (_carController.DesiredLane > 0 && _carController.ClosestLane - _carController.DesiredLane < 2)
            {
                _carController.DesiredLane--;
                GamePlay.instance.NotifyMoveSides();

                SoundManager.instance.PlaySfx2D(SoundEffect.PlayerCarTurn);
            }
        }
        else if (currentEvent == PlayerInputEvent.MoveRight)
        {
            // Mirror of the left-move rule, bounded by the last lane index laneCount - 1.
            if (_carController.DesiredLane < Road.laneCount - 1
				&& _carController.ClosestLane - _carController.DesiredLane > -2)
            {
                _carController.DesiredLane++;
                GamePlay.instance.NotifyMoveSides();

                SoundManager.instance.PlaySfx2D(SoundEffect.PlayerCarTurn);
            }
        }
    }

    /// <summary>
    /// In the menu, X, Y and all rotation are frozen. While playing, lateral and forward motion and
    /// yaw stay free. Every other state, such as the accident effect, releases all constraints so
    /// physics can tumble the car.
    /// </summary>
    void UpdateRigidbodyConstraints()
    {
        if (GamePlay.state == GamePlay.State.InMenu)
        {
            cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        }
        else if (GamePlay.state == GamePlay.State.PlayingGame)
        {
            cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        }
        else
        {
            cachedRigidbody.constraints = RigidbodyConstraints.None;
        }
    }
	
	void SetJitter(float jitter)
	{
		if (_jitterNode == null)
		{
			var jitterNodeGameObject = new GameObject("Jitter");
			_jitterNode = jitterNodeGameObject.transform;
			_jitterNode.parent = transform;
			_jitterNode.localRotation = Quaternion.identity;
			_jitterNode.localScale = Vector3.one;
		}
		// Resetting the node to zero before adding the offset keeps the shake from accumulating
		// across frames.
		_jitterNode.localPosition = Vector3.zero;
		
		// Children are first collected into a list because reparenting them while iterating the
		// transform would change the collection being enumerated. This runs on every call, so
		// children added later are also moved under the node.
		if (transform.childCount > 1)
		{
			var children = new List<Transform>();
			foreach (Transform child in transform)
			{
				if (child != _jitterNode)
				{
					children.Add(child);
				}
			}
			foreach (var child in children)
			{
				child.parent = _jitterNode;
			}
		}
			
		// The offset is added in world Z rather than in local space.
		_jitterNode.position += new Vector3(0, 0, jitter);
	}

    void Update()
    {
        if (_animator)
        {
            _animator.SetFloat("InvulnarabilityTimer", _invulnarabilityTimer);
        }

        UpdateRigidbodyConstraints();

        if (GamePlay.state == GamePlay.State.InMenu)
        {
            GamePlay.playerCamera.state = PlayerCamera.State.Normal;
			SetJitter(0f);
            // Removes vertical velocity while keeping the horizontal components.
            cachedRigidbody.velocity = Vector3.Scale(cachedRigidbody.velocity, new Vector3(1f, 0f, 1f));
            _carController.Speed = speedInKmH / 3.6f;
        }
        else if (GamePlay.state == GamePlay.State.PlayingGame)
        {
            _invulnarabilityTimer = Mathf.Max(_invulnarabilityTimer - Time.deltaTime, 0);
            // Counts down the brake-penalty window, clamps it at zero when it expires, and clears
            // the brake count.
            if (_brakesPenaltyTimeout > 0)
            {
                _brakesPenaltyTimeout -= Time.deltaTime;
                if (_brakesPenaltyTimeout <= 0)
                {
                    _brakesPenaltyTimeout = 0;
                    _sequentialBrakesCount = 0;
                }
            }

			UpdateInput();

			if (_stateVertical == StateVertical.Normal)
            {
                GamePlay.playerCamera.state = PlayerCamera.State.Normal;
            }
            else if (_stateVertical == StateVertical.Boost)
            {
                GamePlay.playerCamera.state = PlayerCamera.State.Boost;
            }
            else if (_stateVertical == StateVertical.Brakes)
            {
                GamePlay.playerCamera.state = PlayerCamera.State.Brakes;
            }
            
            // alpha falls from 1 to 0 during a brake, so the shake envelope is amp × alpha³. For
            // example, with amp 0.2 and alpha 0.5 the peak offset is 0.025. In Boost and Normal,
            // _jitterOnBreaks is 0, so the offset is zero.
            float alpha = _timeForVerticalStateReset / brakesTime;
            if (_stateVertical == StateVertical.Brakes)
            {
                _jitterOnBreaks = jitterOnBreaksAmp * Mathf.Sin(_timeForVerticalStateReset * jitterOnBreaksFreq) * Mathf.Pow(alpha, 2f);
            }
            else
            {
                _jitterOnBreaks = 0;
            }
			SetJitter(_jitterOnBreaks * alpha);

            // Defaults to the base speed. It also stays at the base speed on the frame the timer
            // runs out, because the state has already reverted to Normal.
            float targetSpeed = speedInKmH / 3.6f;
            if (_stateVertical != StateVertical.Normal)
            {
                _timeForVerticalStateReset = _timeForVerticalStateReset - Time.deltaTime;
                if (_timeForVerticalStateReset < 0)
                {
                    _stateVertical = StateVertical.Normal;
                }

                if (_stateVertical == StateVertical.Boost)
                {
                    targetSpeed = speedInKmHBoost / 3.6f;
                }
                else if (_stateVertical == StateVertical.Brakes)
                {
                    targetSpeed = speedInKmHBrakes / 3.6f;
                }
            }

            cachedRigidbody.velocity = Vector3.Scale(cachedRigidbody.velocity, new Vector3(1f, 0f, 1f));
            // Exponential approach to the target. For example, going from 11.1 m/s toward 16.7 m/s
            // (60 km/h) with dt 0.02 and a filter time of 0.1 adds about 1.1 m/s this frame.
            _speed += (targetSpeed - _speed) * Time.deltaTime / speedFilterTime;

            _carController.Speed = _speed;
        }
        else if (GamePlay.state == GamePlay.State.PlayingTrafficAccidentEffect)
        {
            // The car counts as settled once linear and angular speed fall below about 0.32
            // (square root of 0.1), or once it has fallen below y = -1. Infinite drag then pins
            // it, and GamePlay is notified on each frame the condition holds.
            var isStopped = cachedRigidbody.velocity.sqrMagnitude < 0.1f
                && cachedRigidbody.angularVelocity.sqrMagnitude < 0.1f;
            var isExtinctExtremly = cachedRigidbody.position.y < -1f;
            if (isStopped || isExtinctExtremly)
            {
                cachedRigidbody.velocity = Vector3.zero;
                cachedRigidbody.drag = Mathf.Infinity;
                cachedRigidbody.angularDrag = Mathf.Infinity;

                GamePlay.instance.NotifyCarStopped();
            }
        }
    }

    public void NotifyOpponentAppear()
    {
        siren = true;
    }

    public void NotifyOpponentDisappear()
    {
        siren = false;
	}

	void OnCollisionEnter(Collision collision)
	{
		// Both lookups happen up front. Any opponent reward is paid before traffic handling, and
		// the opponent object is destroyed only after it.
		var traffic = collision.gameObject.GetComponent<Traffic>();
		var opponent = collision.gameObject.GetComponent<Opponent>();
        if (opponent != null)
        {
			PlayerProfile.instance.ChangeDonuts(opponent.Reward);
        }
		
		if (traffic != null)
		{
			var playerRigidbody = this.cachedRigidbody;
			var trafficRigidbody = collision.collider.attachedRigidbody;
			
			// Both reactions are built before anything changes and are applied together at the
			// end, after their velocities are filled in.
			var playerCarCollisionReaction = new CarCollisionReaction(playerRigidbody);
			var trafficCarCollisionReaction = new CarCollisionReaction(trafficRigidbody);
			
			// The player's velocity is captured before Damage and the constraint change, so both
			// reactions use the pre-impact value.
			var velocity = playerRigidbody.velocity;
			Damage();
			// Only a fatal hit during PlayingGame starts the crash sequence; any other traffic hit
			// just plays the hit sound.
			if (GamePlay.state == GamePlay.State.PlayingGame && IsDead)
			{
                _carController.enabled = false;
                GamePlay.instance.NotifyTrafficAccident();
                UpdateRigidbodyConstraints();

				var angularVelocity = 0f;
				// For each contact, the horizontal direction from the centre of mass to the
				// contact point is dotted with a tangent perpendicular to the contact normal. The
				// result is scaled by -0.25 × relative speed and averaged over the contacts. For
				// example, relative speed 20 and a dot of 0.5 give -2.5 rad/s.
				for (int i = 0; i < collision.contacts.Length; i++)
				{
					var rotatorVector = collision.contacts[i].point - playerRigidbody.worldCenterOfMass;
					rotatorVector.y = 0;
					rotatorVector.Normalize();
					var horisontalVector = Vector3.Cross(collision.contacts[i].normal, Vector3.up);

					angularVelocity += -0.25f * collision.relativeVelocity.magnitude * Vector3.Dot(horisontalVector, rotatorVector);
				}
				angularVelocity /= collision.contacts.Length;
				// The spin keeps its sign but is forced to at least 2 rad/s in magnitude. An exact
				// zero goes to -2.
				if (angularVelocity > 0f)
				{
					angularVelocity = Mathf.Max(angularVelocity, 2f);
				}
				else
				{
					angularVelocity = Mathf.Min(angularVelocity, -2f);
				}
				playerCarCollisionReaction.angularVelocity = new Vector3(0, angularVelocity, 0);
				// Adds an upward kick of 20–35% of the pre-impact speed, capped at 10. For
				// example, 30 m/s yields 6–10.5, which is then capped at 10.
				playerCarCollisionReaction.velocity = velocity + Vector3.up * Mathf.Min(velocity.magnitude * Random.Range(0.2f, 0.35f), 10f);
				
				// Raised above Unity's default angular velocity cap of 7 so the spin computed
				// above is not clipped.
				playerRigidbody.maxAngularVelocity = 20f;

                SoundManager.instance.PlaySfx2D(SoundEffect.PlayerCarCrash);
            }
            else
            {
                SoundManager.instance.PlaySfx2D(SoundEffect.PlayerCarHit);
            }
            
            // Every traffic hit, fatal or not, stops the other car's lane controller.
            traffic.GetComponent<CarController>().enabled = false;

			// A penalty car bounces back against the player's motion with slight lift, while
			// normal traffic is thrown forward with more lift. For example, with velocity 20
			// forward, a penalty car gets -18 forward and 2 up, and normal traffic gets 18 forward
			// and 10 up.
			if (traffic.isPenaltyCar)
			{
				trafficCarCollisionReaction.velocity = -velocity * 0.9f + Vector3.up * velocity.magnitude * 0.1f;
			}
			else
			{
				trafficCarCollisionReaction.velocity = velocity * 0.9f + Vector3.up * velocity.magnitude * 0.5f;
			}

			playerCarCollisionReaction.Apply(playerRigidbody);
			trafficCarCollisionReaction.Apply(trafficRigidbody);
			ParticleManager.ShowCarSparks(collision);
		}

        if (opponent != null)
        {
            Destroy(opponent.gameObject);

            SoundManager.instance.PlaySfx2D(SoundEffect.GamePersuitComplete);
            GamePlay.instance.NotifyHitEnemy();
        }

        // The asphalt sound plays only while the accident effect runs and the car hits an object
        // named "bottom".
        if (collision.gameObject.name == "bottom" && GamePlay.state== GamePlay.State.PlayingTrafficAccidentEffect)
        {
            SoundManager.instance.PlaySfx2D(SoundEffect.PlayerCarHitAsphalt);
        }
	}

	void OnTriggerEnter(Collider collider)
	{
        var collectible = collider.GetComponent<Collectible>();
		if (collectible != null)
		{
			// Only gold adds its amount to the donuts, but every collectible is notified of the
			// pickup.
			if (collectible.type == Collectible.Type.Gold)
			{
				PlayerProfile.instance.ChangeDonuts(collectible.amount);
			}
			collectible.NotifyCollect();
		}
	}
	
	void Damage(int damage = 1)
	{
        // GamePlay is told of every hit outside invulnerability, even after death. Hit points only
        // change when the car is both alive and vulnerable.
        if (!IsInvulnerable)
        {
            GamePlay.instance.NotifyPlayerDamage();
        }

		if (IsInvulnerable || IsDead)
		{
			return;
		}
		_hp = Mathf.Max(0, _hp - damage);

        if (_hitsVfxAnimator)
        {
            // The fraction of hit points lost: with hp 3, one hit leaves 2, giving 1 - 2/3 ≈ 0.33.
            // At death the VFX object is hidden.
            _hitsVfxAnimator.SetFloat("dmgPrec", 1f - (_hp / (float)hp));
            _hitsVfxAnimator.gameObject.SetActive(!IsDead);
        }

        // Only a survivable hit grants the post-damage invulnerability window.
        if (!IsDead)
        {
            SetInvulnarability(invulnarabilityTimeAfterDamage);
        }
    }

    /// <summary>
    /// Maps tuning values to display ratings through fixed thresholds. For example, 250 km/h gives
    /// speed 3, and a 0.25 s lane switch gives agility 5. Car classes 1, 2 and 3 give rarity 1, 3
    /// and 6, and any other class gives 9. Vitality is the raw starting hit points.
    /// </summary>
    public IndicatorValues GetIndicatorValues()
    {
        var result = new IndicatorValues();

        int speedLevel = 1;
        if (speedInKmH <= 180f)
            speedLevel = 1;
        else if (speedInKmH <= 240f)
            speedLevel = 2;
        else if (speedInKmH <= 270f)
            speedLevel = 3;
        else if (speedInKmH <= 310f)
            speedLevel = 4;
        else if (speedInKmH <= 350f)
            speedLevel = 5;
        else if (speedInKmH <= 500f)
            speedLevel = 6;
        else if (speedInKmH <= 600f)
            speedLevel = 7;
        else if (speedInKmH <= 650f)
            speedLevel = 8;
        else
            speedLevel = 9;
        result.speed = speedLevel;

        int agilityLevel = 1;
        if (timeToLaneSwitch >= 1.7f)
            agilityLevel = 1;
        else if (timeToLaneSwitch >= 0.7f)
            agilityLevel = 2;
        else if (timeToLaneSwitch >= 0.4f)
            agilityLevel = 3;
        else if (timeToLaneSwitch >= 0.3f)
            agilityLevel = 4;
        else if (timeToLaneSwitch >= 0.2f)
            agilityLevel = 5;
        else if (timeToLaneSwitch >= 0.17f)
            agilityLevel = 6;
        else if (timeToLaneSwitch >= 0.15f)
            agilityLevel = 7;
        else if (timeToLaneSwitch >= 0.1f)
            agilityLevel = 8;
        else
            agilityLevel = 9;
        result.agility = agilityLevel;

        int rarityLevel = 1;
        if (carClass == 1)
            rarityLevel = 1;
        else if (carClass == 2)
            rarityLevel = 3;
        else if (carClass == 3)
            rarityLevel = 6;
        else
            rarityLevel = 9;
        result.rarity = rarityLevel;

        result.vitality = hp;

        return result;
    }

    /// <summary>
    /// Plain rating container filled by GetIndicatorValues and cached by PlayerCarLibrary.
    /// </summary>
    public class IndicatorValues
    {
        public int speed;
        public int agility;
        public int rarity;
        public int vitality;
    }
}
