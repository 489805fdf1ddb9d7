/*
 * Runs an endless-road driving game from the object holding the camera. FirstStart caches the
 * camera, UI and scene singletons, then InitGame loads the chosen car prefab and starts a
 * countdown. Each frame Update switches on an integer state (countdown, demo, start, run,
 * after-collide, reset), moving car and camera forward along z, reading tilt, mouse and keyboard
 * input, and testing hits against NPC cars and road items. Speed changes go through the moveSpeed
 * and curSpeedState setters, which push speed, score multiplier and sound notifications outward,
 * and carLife is stored in the UI. The car and camera fields are static, so they outlive one
 * instance and LoadMyCar rebuilds them.
 */
using System;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Utils;
using UnityEngine;

public class Game : MonoBehaviour
{
	/// <summary>
	/// State codes stored in _curState. The state setter runs side effects for some codes, and
	/// Update dispatches on them.
	/// </summary>
	public const int ST_START = 0;
	public const int ST_RUN = 1;
	public const int ST_OVER = 2;
	public const int ST_ANIMATION = 4;
	public const int ST_AFTER_COLLIDE = 5;
	public const int ST_PAUSE = 6;
    public const int ST_RESET = 7;
    public const int ST_MAGNETIC = 8;
    public const int ST_GOD = 9;
    public const int ST_COUNTDOWN = 10;
    public const int ST_DEMO = 11;

    //char
    private const int FORWARD = 0;
    /// <summary>
    /// Direction codes used by the lateral-movement input.
    /// </summary>
    private const int LEFT = 1;
    private const int RIGHT = 2;

    //my car
	private static GameObject mycar;
	/// <summary>
	/// Set by LoadMyCar and read every frame. It is public and static, so other code can reach the
	/// player's car without a Game reference.
	/// </summary>
	public static Transform mycar_transform;
	private static Vector3 mycar_initialPos = Vector3.zero;
	private static Vector3 mycar_initEulerAngle = Vector3.zero;
	private static Quaternion mycar_initRotation = Quaternion.identity;
	private static BoxCollider mycar_collider;
	/// <summary>
	/// Car materials grouped by their original shader, filled by LoadMyCar, so SetCarHiding and
	/// SetCarUnHiding can swap shaders and later restore them.
	/// </summary>
	private static readonly List<Material> mycar_solidShader_materials = new List<Material>();
	private static readonly List<Material> mycar_alphaShader_materials = new List<Material>();
	/// <summary>
	/// Z gap between the car prefab's spawn position and the camera's start position. UpdateCar
	/// also uses it to place the cutoff for NPC cars behind the camera.
	/// </summary>
	public static float camera_car_init_distance = 0;

	private static Transform camera_transform;
	/// <summary>
	/// Camera position before camera_initOffset is added. Its x follows the car through
	/// ReviseCameraX and its z follows the car or the reset sweep.
	/// </summary>
	private static Vector3 camera_move;
	/// <summary>
	/// Built in LoadMyCar as (camera start x, camera start y, -camera_car_init_distance), so adding
	/// it to the car's z keeps the camera that far behind.
	/// </summary>
	private static Vector3 camera_initOffset = Vector3.zero;
	public static Vector3 camera_initialPos = Vector3.zero;
	private static Quaternion camera_initialQua = Quaternion.identity;

    /// <summary>
    /// Z speed removed per frame, not per second, while the car skids after a crash.
    /// </summary>
    private float speed_after_collide = 0;
    private float game_start_time = 0;
    /// <summary>
    /// Pickup times for the magnet and god items. Update sets them to float.MaxValue once the
    /// effect is hidden, so each hide fires only once.
    /// </summary>
    private float last_magnetic_time = 0;
    private float last_god_time = 0;

	private Shader alphaColor_shader;
	private Shader solid_shader; //- Solid Color
	private Shader alpha_shader;
    private static int selectCar;

    /// <summary>
    /// Upper bound for moveSpeed.z. LoadMyCar overwrites it from Global.MAX_CAR_SPEED for the
    /// selected car.
    /// </summary>
    public static float maxSpeed = 90f;

    public enum SPEED_STATE {
        NORMAL,
        SPEED_UP,
        SLOW_DOWN,
        BRAKE
    }

    public enum SPEED_GRADE {
        ONE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SIX,
        SEVEN
    }
    /// <summary>
    /// Backing fields. curSpeedState and curSpeedGrade are write-only properties, so the class
    /// reads these fields directly.
    /// </summary>
    private SPEED_STATE _curSpeedState = SPEED_STATE.NORMAL;
    private SPEED_GRADE _curSpeedGrade = SPEED_GRADE.ONE;

    /// <summary>
    /// Last scaled tilt value, published for other code to read.
    /// </summary>
    public static float acc_DirX = 0;

    private static GameUI ui;
    private static GameScene scene;
    /// <summary>
    /// Whether the exhaust children are showing. ShowCarGas keeps it current so the mouse handler
    /// and crash handling can avoid toggling them again.
    /// </summary>
    private static bool isShowGas = false;
    ///////////////////////////////////////
    Car myCarIns;
    public Transform policeCar;
    public PoliceCar police;
    /// <summary>
    /// Time and value of the previous tilt sample, used to decide whether a quick change of tilt
    /// plays the turn sound.
    /// </summary>
    private float last_sense_time = 0;
    private float last_sense_x = 0;
    /// <summary>
    /// Steering wheel and needle transforms found on the car prefab by child name. zhizhen2 is the
    /// one rotated by speed.
    /// </summary>
    private Transform steeringWheel;
    private Transform zhizhen1;
    private Transform zhizhen2;
    /// <summary>
    /// Keyboard steering flags. a and d set them, and InitGame and Reset clear them.
    /// </summary>
    private bool isLeftRotate = false;
    private bool isRightRotate = false;
    private bool isRecover = false;
    private bool moveLeft = false;
    private bool moveRight = false;
    private bool leftRotate = false;
    private bool rightRotate = false;
    private bool backInOut = false;
    private float targetRotate = 30f;

    //////////////////////////////////////
    private static Game _instance;
    /// <summary>
    /// Lazy singleton: falls back to FindObjectOfType when FirstStart has not set _instance yet or
    /// OnDestroy has cleared it.
    /// </summary>
    public static Game Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(Game)) as Game;
            }
            return _instance;
        }
    }
    /// <summary>
    /// Write-only: forwards the mute flag to the police car if one has been created.
    /// </summary>
    public bool SoundOff {
        set {
            if (police != null) {
                police.soundOff = value;
            }
        }
    }

    private static Vector3 _moveAcc;
    private static Vector3 _moveSpeed;
    /// <summary>
    /// Setting speed also updates the UI and the score multiplier. Code that writes _moveSpeed
    /// directly skips the clamping and these updates.
    /// </summary>
    public static Vector3 moveSpeed {
        get {
            return _moveSpeed;
        }

        set {
            // An unchanged z returns early, so a new value that differs only in x or y is ignored.
            if (_moveSpeed.z == value.z) {
                return;
            }
            float ms = maxSpeed;
            // Clamps z into [0, maxSpeed]. With maxSpeed 90, setting 120 stores 90 and setting -5
            // stores 0.
            value.z = value.z > ms ? ms : value.z < 0 ? 0 : value.z;
            _moveSpeed = value;
            float speed = _moveSpeed.z;
            ui.speed = speed;
            float ss = Global.START_CAR_SPEED.z;
            // The multiplier is recomputed only above start speed. For example, with a start z of
            // 30 and a step of 10, speed 55 gives (55-30)/10 = 2.5, truncated to 2. Below start
            // speed the last factor stays.
            if (speed > ss) {
                int factor = (int)((speed - ss) / Global.SCORE_MULTI_STEP[selectCar]);
                factor = factor < 1 ? 1 : factor;
                if (factor != Global.m_scoreMultiFactor) {
                    ui.scoreTimes = factor;
                    Global.m_scoreMultiFactor = factor;
                }
            }
        }
    }

    private int _curState = -1;
    public int state {
        get {
            return _curState;
        }
        set {
            // Side effects run before the new value is stored. Each speed reset here writes
            // _moveSpeed directly, bypassing the moveSpeed setter.
            switch (value) {
                case ST_RUN:
                    camera_move = Vector3.zero;
                    break;
                case ST_START:
                case ST_COUNTDOWN:
                    Global.m_gamePause = false;
                    _moveSpeed = Global.START_CAR_SPEED * 0.5f;
                    break;
                case ST_DEMO:
                    Global.m_gamePause = false;
                    _moveSpeed = Global.START_CAR_SPEED;
                    camera_move = Vector3.zero;
                    break;
                case ST_RESET:
                    Global.m_gamePause = false;
                    _moveSpeed = Global.START_CAR_SPEED * 0.6f;
                    break;
                case ST_OVER:
                    Global.m_gamePause = true;
                    // Going through curSpeedState stops the run sound. The assignment after the
                    // switch still leaves _curState at ST_OVER.
                    curSpeedState = SPEED_STATE.NORMAL;
                    _curState = -1;
                    Facade.Instance.SendNotification(Notifications.GAME_OVER);
                    break;
                case ST_AFTER_COLLIDE:
                    Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.collision);
                    this.speed_after_collide = 20f;
                    scene.RemoveItemCollider();
                    _moveSpeed = Global.START_CAR_SPEED * 0.5f;
                    // Goes through the carLife setter, so lives clamp at 0 instead of going
                    // negative.
                    --carLife;
                    break;
            }
            _curState = value;
        }
    }
    /// <summary>
    /// Life has no field of its own: it is kept in ui.life and clamped to [0,
    /// Global.CAR_LIFE[selectCar]]. For example, a LIFE pickup at full life adds one, which is
    /// clamped straight back.
    /// </summary>
    public int carLife {
        get {
            return ui.life;
        }
        set {
            value = value > (Global.CAR_LIFE[selectCar]) ? (Global.CAR_LIFE[selectCar]) : value < 0 ? 0 : value;
            ui.life = value;
        }
    }
    /// <summary>
    /// Per-frame player control during the run states. Tilt and the a/d keys steer, the mouse
    /// button drives speed up or slow down, and the speed-state machine sets moveSpeed and the
    /// needle angle. Hitting the road edge enters ST_AFTER_COLLIDE and ends the frame early.
    /// </summary>
    void UpdateMyCarByGravitySense() {
        Vector3 acc = Input.acceleration;
        // The sideways tilt is scaled by 0.4 and used directly as the x shift applied this frame.
        float x = acc.x * 0.4f;
        float tempX = x;
        float moveAfterX = 0.01f;

        if (Global.m_gamePause) {
            return;
        }
        // The turn sound plays only for a strong tilt (at least 0.1) that changed by at least 0.02
        // within 100 ms of the previous sample. last_sense_time is zero only before the first
        // sample.
        if (Mathf.Abs(x) >= 0.1f && last_sense_time != 0 && Time.time - last_sense_time <= 100 / 1000f && Mathf.Abs(x - last_sense_x) >= 0.02f) {
            this.last_sense_time = Time.time;
            this.last_sense_x = x;
            Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.turn);
        }
        acc_DirX = x;

        if (Mathf.Abs(tempX) >= moveAfterX) {
            if (tempX > 0) {
                switch (selectCar) {
                    case CarType.FISRT_CAR:
                    case CarType.SECOND_CAR:
                    case CarType.FOURTH_CAR:
                        // Turns the wheel by 7 degrees per unit of scaled tilt, every frame.
                        // THIRD_CAR's wheel model needs the opposite sign.
                        steeringWheel.transform.Rotate(Vector3.forward * x * 7f);
                        break;
                    case CarType.THIRD_CAR:
                        steeringWheel.transform.Rotate(Vector3.back * x * 7f);
                        break;
                }
            } else if (tempX < 0) {
                switch (selectCar) {
                    case CarType.FISRT_CAR:
                    case CarType.SECOND_CAR:
                    case CarType.FOURTH_CAR:
                        steeringWheel.transform.Rotate(Vector3.back * -x * 7f);
                        break;
                    case CarType.THIRD_CAR:
                        steeringWheel.transform.Rotate(Vector3.forward * -x * 7f);
                        break;
                }
            }
        }

        if (isLeftRotate) {
            switch (selectCar) {
                case CarType.FISRT_CAR:
                case CarType.SECOND_CAR:
                case CarType.FOURTH_CAR:
                    // A fresh a/d press snaps the wheel to a one-degree tilt each frame the flag
                    // is set. The a/d handlers further down set these flags, so the snap happens
                    // on the next frame.
                    steeringWheel.localEulerAngles = new Vector3(0, 0, 1);
                    break;
                case CarType.THIRD_CAR:
                    steeringWheel.localEulerAngles = new Vector3(0, 0, -1);
                    break;
            }
            isLeftRotate = false;
            if (!isRecover) {
                isRecover = true;
            }
        } else if (isRightRotate) {
            switch (selectCar) {
                case CarType.FISRT_CAR:
                case CarType.SECOND_CAR:
                case CarType.FOURTH_CAR:
                    steeringWheel.localEulerAngles = new Vector3(0, 0, -1);
                    break;
                case CarType.THIRD_CAR:
                    steeringWheel.localEulerAngles = new Vector3(0, 0, 1);
                    break;
            }
            isRightRotate = false;
            if (!isRecover) {
                isRecover = true;
            }
        }

        if (moveLeft) {
            tempX -= moveAfterX;
            if (tempX < 0) {
                tempX = 0;
                steeringWheel.transform.localRotation = Quaternion.identity;
            }
        } else if (moveRight) {
            tempX += moveAfterX;
            if (tempX > 0) {
                tempX = 0;
                steeringWheel.transform.localRotation = Quaternion.identity;
            }
        }

        // Applies the tilt shift. The timestamp and value recorded next feed the turn-sound check
        // on the following frame.
        mycar_transform.position += new Vector3(x, 0, 0);
        this.last_sense_time = Time.time;
        this.last_sense_x = x;

        Vector3 posv1 = mycar_transform.position;
        // Distance to a road edge at x = ±8. Within 2 units the overlay grows as 1.2 - dis/2: at x
        // = 7 it is 0.7, at x = 6 it is 0.2. At 8 or beyond the car crashes.
        float disB = 8 - (posv1.x > 0 ? posv1.x : -posv1.x);
        if (disB <= 2) {
            ui.ShowBlood(1.2f - disB / 2f);
            if (disB <= 0) {
                state = ST_AFTER_COLLIDE;
                this.speed_after_collide = 20f;
                return;
            }
        } else {
            ui.ShowBlood(0);
        }


        // Holding the mouse button accelerates and shows the exhaust. Releasing it starts a
        // gradual slow-down back to start speed.
        if (Input.GetMouseButtonDown(0)) {
           curSpeedState = SPEED_STATE.SPEED_UP;
            if ( ! isShowGas) {
                this.ShowCarGas();
            }

        } else if (Input.GetMouseButtonUp(0)) {
            curSpeedState = SPEED_STATE.SLOW_DOWN;
            this.ShowCarGas(false);
        }

        // The a and d keys set the keyboard steering flags, and each key clears the other side's
        // rotate flag.
        if (Input.GetKeyDown ("a")) {
            this.isLeftRotate = true;
            this.moveLeft = true;
            this.rightRotate = false;
            this.leftRotate = true;
        } else if (Input.GetKeyUp ("a")) {
            this.isLeftRotate = false;
            this.moveLeft = false;

            if (!this.isRecover) {
                this.isRecover = true;
            }
        }

        if (Input.GetKeyDown ("d")) {
            this.isRightRotate = true;
            this.moveRight = true;
            this.leftRotate = false;
            this.rightRotate = true;
        } else if (Input.GetKeyUp ("d")) {
            this.isRightRotate = false;
            this.moveRight = false;

            if (!this.isRecover) {
                this.isRecover = true;
            }
        }
        // Keyboard steering moves the car by 0.1 per frame. It finds the car by the name LoadMyCar
        // gave it.
        if (moveLeft) {
            GameObject.Find("mycar").transform.position += new Vector3(-0.1f, 0, 0);
        } else if (moveRight) {
            GameObject.Find("mycar").transform.position += new Vector3(0.1f, 0, 0);
        }
        switch (_curSpeedState) {
            case SPEED_STATE.NORMAL:
                // NORMAL moves speed back toward start speed at three times the acceleration rate.
                // It snaps to start speed once within one frame's base step, so it stops rather
                // than oscillating.
                if (_moveSpeed.z < Global.START_CAR_SPEED.z - moveAcc.z * Time.deltaTime) {
                    moveSpeed += moveAcc * Time.deltaTime * 3f;
                }else if (_moveSpeed.z > Global.START_CAR_SPEED.z + moveAcc.z * Time.deltaTime) {
                    moveSpeed -= moveAcc * Time.deltaTime * 3f;
                }else {
                    moveSpeed = Global.START_CAR_SPEED;
                }
                break;

            case SPEED_STATE.SPEED_UP:
                // Writes the field directly at the cap, so the setter's UI and score update is
                // skipped there.
                if (_moveSpeed.z >= Game.maxSpeed) {
                    _moveSpeed.z = Game.maxSpeed;
                } else {
                    moveSpeed += moveAcc * Time.deltaTime * 3f;
                }
                break;

            case SPEED_STATE.SLOW_DOWN:
                // Slows at twice the acceleration rate. Once below start speed it snaps back to
                // start and returns to NORMAL.
                if(_moveSpeed.z < Global.START_CAR_SPEED.z) {
                    moveSpeed = Global.START_CAR_SPEED;
                    curSpeedState = SPEED_STATE.NORMAL;
                } else {
                    moveSpeed -= moveAcc * Time.deltaTime * 2f;
                }
                break;

            case SPEED_STATE.BRAKE:
                // Brakes at four times the acceleration rate down to 30% of start speed, then
                // schedules ResetSpeed after 3.5 s. The IsInvoking check keeps it to one schedule
                // while waiting.
                if (_moveSpeed.z < Global.START_CAR_SPEED.z * 0.3f) {
                    if (!IsInvoking("ResetSpeed")) Invoke("ResetSpeed", 3.5f);
                } else {
                    moveSpeed -= moveAcc * Time.deltaTime * 4f;
                }
                break;
        }

        Vector3 v1 = zhizhen2.eulerAngles;
        switch (selectCar) {
            case CarType.FISRT_CAR:
            case CarType.SECOND_CAR:
            case CarType.FOURTH_CAR:
                // Needle angle is linear in speed from -120 degrees. THIRD_CAR's needle is not
                // rotated.
                v1.z = -120.0f + moveSpeed.z * Global.SPEED_RATE[selectCar];
                zhizhen2.eulerAngles = v1;
                break;
            case CarType.THIRD_CAR:
                break;
        }
    }
    void Update() {
        // Nothing runs until FirstStart has cached the scene, or while the game is paused.
        if (scene == null ) return;
        if (Global.m_gamePause) {
            return;
        }
        scene.UpdateItems();
        switch (_curState) {
            case ST_RUN:
            case ST_MAGNETIC:
            case ST_GOD:
                // The magnet expires 13 s after pickup and god mode 7 s after. The float.MaxValue
                // stamp makes the elapsed time negative, so each hide call is made once.
                if (Global.isShowMagnet && Time.time - last_magnetic_time > 13f) {
                    last_magnetic_time = float.MaxValue;
                    ui.HideMagnet(3f);
                }
                if (Global.isShowGod && Time.time - last_god_time > 7f) {
                    last_god_time = float.MaxValue;
                    ui.HideGod(3f, SetCarUnHiding);
                }
                UpdateCar();
                UpdateMyCarByGravitySense();
                UpdateDetectCollisionWithCars();
                // Item generation, the timer and the score run on every fifth frame. UpdateScore's
                // distance step therefore covers five frames of play per call.
                if (Time.frameCount % 5 == 0) {
                    scene.GenerateAllItems ();
                    UpdateTime ();
                    UpdateScore ();
                }
                // Moves the car by full speed per second, then places the camera: x follows the
                // car, and z is the car's z plus the negative offset.
                mycar_transform.position += _moveSpeed * Time.deltaTime;
                ReviseCameraX(mycar_transform.position);
                //////////////////////////////////////////////////
                camera_move.z = mycar_transform.position.z;
                camera_transform.position = camera_move + camera_initOffset;
                DetectCollisionWithItems();

                scene.UpdateGround();
                break;

            case ST_AFTER_COLLIDE:
                if (isShowGas) {
                    ShowCarGas(false);
                }
                // Each frame of the crash pushes the car forward with a small force and a random
                // spin on a physics body it adds if needed. Reset later removes that body.
                Rigidbody rb = mycar.GetComponent<Rigidbody>();
                if (rb == null) {
                    rb = mycar.AddComponent<Rigidbody>();
                }
                rb.mass = Global.MY_CAR_MASS[selectCar];
                rb.drag = Global.MY_CAR_DRAG[selectCar];
                rb.AddRelativeForce(new Vector3(0, 0, 10));
                rb.AddTorque(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));

                camera_move.x = rb.position.x - 1;
                camera_move.y = rb.position.y + 7;
                camera_move.z = rb.position.z - 5;
                camera_transform.position = camera_move;

                // Speed drops by speed_after_collide per frame. From 45 with a drop of 20 it
                // reaches 0 on the third frame. The car moves only while it is within 50 units
                // ahead of the camera.
                _moveSpeed.z = _moveSpeed.z - speed_after_collide;
                if (mycar_transform.position.z < camera_transform.position.z + 50) {
                    mycar_transform.position += _moveSpeed * Time.deltaTime;
                }
                // Once stopped, the run ends if no lives remain, otherwise the game goes to the
                // reset sweep.
                if (_moveSpeed.z <= 0) {
                    _moveSpeed.z = 0;
                    if (carLife <= 0) {
                        state = ST_OVER;
                    } else {
                        state = ST_RESET;
                    }
                }
                break;

            case ST_START:
                // ST_START brings the car forward until it is back at its usual distance ahead of
                // the camera (camera z + camera_car_init_distance), then live play begins.
                if (mycar_transform.position.z >= camera_transform.position.z - camera_initOffset.z) {
                    state = ST_RUN;
                } else {
                    ShowMyCar();
                    scene.GenerateAllItems ();
                    UpdateTime ();
                    UpdateScore ();
                    UpdateCar ();
                }
                break;
            case ST_COUNTDOWN:
                // The countdown does the same approach as ST_START but then enters the no-input
                // demo drive.
                if (mycar_transform.position.z >= camera_transform.position.z - camera_initOffset.z) {
                    state = ST_DEMO;
                } else {
                    ShowMyCar();
                }
                break;
            case ST_DEMO:
                mycar_transform.position += _moveSpeed * Time.deltaTime;
                camera_move.z = mycar_transform.position.z;
                camera_transform.position = camera_move + camera_initOffset;
                scene.UpdateGround();
                break;

            case ST_RESET:
                // In ST_RESET the car stays put while the camera moves forward at car speed. When
                // the camera reaches the car's z, Reset returns to ST_START, which drives the car
                // ahead again.
                if (mycar_transform.position.z <= camera_transform.position.z) {
                    this.Reset();
                } else {
                    ReviseCameraX(camera_initialPos);
                    camera_move.y = camera_initialPos.y;
                    camera_move.z = camera_transform.position.z + _moveSpeed.z * Time.deltaTime;
                    camera_transform.position = camera_move;
                    UpdateCar();
                    scene.UpdateGround();
                }
                break;
        }
    }
    /// <summary>
    /// Moves the car 1.2 times faster than the camera so the gap closes during ST_START and
    /// ST_COUNTDOWN. Below start speed it adds 10 to z speed per frame, which can overshoot start
    /// speed.
    /// </summary>
    void ShowMyCar() {
        if (_moveSpeed.z < Global.START_CAR_SPEED.z) {
            _moveSpeed.z += 10f;
        }
        mycar_transform.position += _moveSpeed * Time.deltaTime * 1.2f;
        ReviseCameraX(camera_initialPos);
        camera_move.y = camera_initialPos.y;
        camera_move.z += _moveSpeed.z * Time.deltaTime;
        camera_transform.position = camera_move;
        scene.UpdateGround();

        Vector3 v1 = zhizhen2.eulerAngles;
        switch (selectCar) {
            case CarType.FISRT_CAR:
            case CarType.SECOND_CAR:
            case CarType.FOURTH_CAR:
                v1.z = -120.0f + _moveSpeed.z * Global.SPEED_RATE[selectCar];
                zhizhen2.eulerAngles = v1;
                break;
            case CarType.THIRD_CAR:
                break;
        }
    }


    /// <summary>
    /// Only x is copied. The y and z of the camera position are set by the callers.
    /// </summary>
    void ReviseCameraX(Vector3 pos) {
        camera_move.x = pos.x;
    }

    /// <summary>
    /// Refills lives and restarts the approach from ST_START without reloading the car or scene.
    /// </summary>
    public void Revival() {
        carLife = Global.CAR_LIFE[selectCar];
        state = ST_START;
    }

    void Awake() {
        // Caps the frame rate at 60. Per-frame steps such as speed_after_collide and the
        // frame-count intervals depend on the frame rate.
        Application.targetFrameRate = 60;
    }

    void OnDestroy() {
        // Restores the original shaders on the car's shared materials before the instance goes
        // away.
        SetCarUnHiding();
        _instance = null;
    }

    /// <summary>
    /// Replaces the player's car with the prefab for LocalDB.selectCar and records its spawn pose
    /// and the camera distance. Needs FirstStart to have set camera_initialPos and the shaders
    /// first.
    /// </summary>
    private void LoadMyCar() {
        // Restores the old car's materials while the lists still point at them, before the lists
        // are cleared and rebuilt.
        SetCarUnHiding();
        if (mycar != null) {
            GameObject.Destroy(mycar);
        }
        selectCar = LocalDB.selectCar;
        maxSpeed = Global.MAX_CAR_SPEED[selectCar];
        // The prefab path is "Car/MyCar" followed by the car index.
        GameObject obj = Resources.Load("Car/MyCar" + (selectCar)) as GameObject;
        mycar = Instantiate(obj) as GameObject;
        mycar.name = "mycar";
        mycar_transform = mycar.transform;
        mycar_collider = mycar.GetComponent<BoxCollider>();
        mycar_initialPos = mycar_transform.position;
        mycar_initEulerAngle = mycar_transform.localEulerAngles;
        mycar_initRotation = mycar_transform.rotation;
        camera_car_init_distance = mycar_initialPos.z - camera_initialPos.z;
        camera_initOffset = new Vector3(camera_initialPos.x, camera_initialPos.y, -camera_car_init_distance);
        camera_move = Vector3.zero;
        mycar_solidShader_materials.Clear();
        mycar_alphaShader_materials.Clear();
        // Each car model names its needle children differently. THIRD_CAR has only the one that
        // gets rotated.
        switch(selectCar) {
            case CarType.FISRT_CAR:
                zhizhen1 = mycar_transform.FindChild("zhizhen___1");
                zhizhen2 = mycar_transform.FindChild("zhizhen___2");
                break;
            case CarType.SECOND_CAR:
                zhizhen2 = mycar_transform.FindChild("zhizhen__1");
                zhizhen1 = mycar_transform.FindChild("zhizhen__2");
                break;
            case CarType.THIRD_CAR:
                zhizhen2 = mycar_transform.FindChild("zhizhen____1");
                break;
            case CarType.FOURTH_CAR:
                zhizhen2 = mycar_transform.FindChild("zhizhen__1");
                zhizhen1 = mycar_transform.FindChild("zhizhen__2");
                break;
        }
        // Groups shared materials on the root and on child mesh renderers by shader name.
        // Materials with any other shader are left out of hiding.
        if (mycar.renderer != null) {
            foreach (Material m in mycar.renderer.sharedMaterials) {
                if (m.shader.name == alpha_shader.name) {
                    mycar_alphaShader_materials.Add(m);
                } else if (m.shader.name == solid_shader.name) {
                    mycar_solidShader_materials.Add(m);
                }
            }
        }
        Component[] cs = mycar.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer r in cs) {
            foreach (Material m in r.sharedMaterials) {
                if (m.shader.name == alpha_shader.name) {
                    mycar_alphaShader_materials.Add(m);
                } else if (m.shader.name == solid_shader.name) {
                    mycar_solidShader_materials.Add(m);
                }
            }
        }
    }

    /// <summary>
    /// Starts a fresh run: resets the camera, reloads the car, clears the score and distance,
    /// initialises the scene, then enters the countdown. The car must be loaded before its spawn
    /// pose and offset are read.
    /// </summary>
    public void InitGame() {
        camera_transform.position = camera_initialPos;
        camera_move = Vector3.zero;
        LoadMyCar();
        Vector3 initialPos = mycar_initialPos;
        // Places the car behind its spawn point by the camera gap, so the countdown's ShowMyCar
        // drives it forward into place.
        initialPos.z = initialPos.z + camera_initOffset.z;
        mycar_transform.position = initialPos;
        ShowCarGas(false);
        curSpeedState = SPEED_STATE.NORMAL;
        ui.Reset(true);
        ui.StartGame();
        Global.m_gamePause = false;
		Global.maxNpcCarNum = 2;
        Global.m_score = 0;
        Global.m_distance = 0;
		scene.InitScene();
        _moveAcc = Global.CAR_ACCS[selectCar];
        carLife = Global.CAR_LIFE[selectCar];
        StartCountDown();
        // Finds the steering wheel by a model-specific child name.
        switch (selectCar) {
            case CarType.FISRT_CAR:
                steeringWheel = mycar_transform.FindChild("fangxiangpan");
                break;
            case CarType.SECOND_CAR:
                steeringWheel = mycar_transform.FindChild("fangxiangpan__1");
                break;
            case CarType.THIRD_CAR:
                steeringWheel = mycar_transform.FindChild("fangxiangpan");
                break;
            case CarType.FOURTH_CAR:
                steeringWheel = mycar_transform.FindChild("fangxiangpan__1");
                break;
        }

        isLeftRotate = false;
        isRightRotate = false;
        isRecover = false;
        moveLeft = false;
        moveRight = false;
        leftRotate = false;
        rightRotate = false;
    }
    /// <summary>
    /// Firsts the start.
    /// </summary>
    public void FirstStart() {
        // Entry point for the first run. The camera is this object's own transform, so Game must
        // sit on the camera object.
        _instance = this;
        camera_transform = this.transform ;
        camera_initialPos = camera_transform.position;
        ui = GameUI.instance;
        scene = GameScene.Instance;
		// Calls GC every 30 s, starting after 50 s.
		InvokeRepeating ("GC", 50, 30);
		alphaColor_shader = Shader.Find ("iPhone/AlphaBlend_Color");
		alpha_shader = Shader.Find ("iPhone/AlphaBlend");
		solid_shader = Shader.Find ("iPhone/SolidTexture");
        
        police = new PoliceCar(policeCar);
        InitGame();
    }
    /// <summary>
    /// Starts the count down.
    /// </summary>
    public void StartCountDown() {
        // The countdown UI is requested by notification, and the car approaches in ST_COUNTDOWN
        // until it reaches the demo drive.
        state = ST_COUNTDOWN;
        SetCarUnHiding();
        Facade.Instance.SendNotification(Notifications.SHOW_COUNTDOWN);
    }
    public void RestartGame() {
        // Tears down the scene and cars, then goes through the same path as a first start, minus
        // the caching in FirstStart.
        Dispose();
        InitGame();
    }
    /// <summary>
    /// Dispose this instance.
    /// </summary>
    public void Dispose() {
		scene.DestroyGameScene ();
		Car.ClearActiveCars ();
    }
    /// <summary>
    /// Reset this instance.
    /// </summary>
    public void Reset() {
        // Clears crash leftovers after a lost life: NPC cars, road items, the physics body and the
        // tilt. z is kept so the run continues from where the camera stopped.
        Global.m_gamePause = false;
        curSpeedState = SPEED_STATE.NORMAL;
        ui.Reset(false);
        Global.m_gamePause = false;
        ShowCarGas(false);
        Car.ClearActiveCars();
        scene.ClearRoadItem();
        Rigidbody rb = mycar.GetComponent<Rigidbody>();
        if (rb != null) GameObject.Destroy(rb);

        mycar_transform.position = new Vector3(mycar_initialPos.x, mycar_initialPos.y, mycar_transform.position.z);
        mycar_transform.rotation = mycar_initRotation;
        isLeftRotate = false;
        isRightRotate = false;
        moveLeft = false;
        moveRight = false;
        isRecover = false;
        leftRotate = false;
        rightRotate = false;
        state = ST_START;
        SetCarUnHiding();
        steeringWheel.transform.localRotation = Quaternion.identity;
        this.isRecover = false;
    }
    /// <summary>
    /// Begins live play and starts the clock that UpdateTime measures from.
    /// </summary>
    public void StartGame() {
        state = ST_RUN;
        game_start_time = Time.time;
        ui.StartGame();
        Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);
    }
    public void Resume() {
        Global.m_gamePause = false;
    }
    public void Pause() {
        Global.m_gamePause = true;
    }
    void OnApplicationFocus(bool value) {
        // Regaining focus sends RESUME_GAME instead of unpausing directly, and losing focus pauses
        // at once.
        if (value) {
            Facade.Instance.SendNotification(Notifications.RESUME_GAME);
        } else {
            Pause();
        }
    }
    public void UpdateTime() {
        // Elapsed milliseconds since StartGame.
        ui.time = (int)((Time.time - game_start_time) * 1000);
    }
    void GC() {
        Debug.Log("CALL GC");
        // Runs the object pool's GC for pooled GameObjects.
        SafeObjPool<UnityEngine.GameObject>.GC();
    }
    public void DetectCollisionWithItems() {
		// Returns at once when there are no items. With the magnet active, coins within 30 units
		// that are not already moving are sent toward the car.
		if (scene.list_items.Count == 0) return;
        if (Global.isShowMagnet) {
            List<Item> temps = scene.GetItem(Item.COIN);
            Vector3 posa = mycar_transform.position;
            foreach (Item item in temps) {
                if (!item.isMoving && (Vector3.Distance(posa, item.transform.position) < 30f)) {
                    item.MoveTo(mycar_transform);
                }
            }
        }
        // Walks backwards because items are removed from the list during the loop.
        for (int i = scene.list_items.Count - 1; i >= 0; --i) {
            Item item = scene.list_items[i];
            if (item == null) continue;
			if (item.HitTest(mycar_collider.bounds)) {
				switch (item.Type) {
					case Item.COIN:
						GetCoin (item);
						break;
					case Item.MANGET:
						last_magnetic_time = Time.time;
						ui.ShowManget ();
						break;
					case Item.GOD:
						last_god_time = Time.time;
						SetCarHiding ();
						ui.ShowGod ();
						break;
					case Item.LIFE:
						carLife++;
						break;
				}
				// Non-coin items are disposed here. Coins are removed by GetCoin and disposed when
				// their tween ends. The coin sound plays for every pickup type.
				if (item.Type != Item.COIN) {
					item.Dispose ();
					scene.list_items.Remove (item);
				}
                Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.coins);
                // Stops at the first hit, so at most one pickup is handled per frame.
                break;
			} else if (item.transform.position.z <= camera_transform.position.z + (Mathf.Abs (camera_initialPos.z) / 2)) {
				item.Dispose ();
				scene.list_items.Remove (item);
			}
        }
    }
    ///////////////////////
    public void SetCarHiding() {
		// Swaps every recorded material to the alpha-colour shader with a white tint at alpha
		// 54/255, about 21%.
		foreach (Material material in mycar_solidShader_materials) {
            material.shader = alphaColor_shader;
            material.SetColor("_TintColor", new Color(1, 1, 1, 54f / 255));
        }
        foreach (Material material in mycar_alphaShader_materials) {
            material.shader = alphaColor_shader;
            material.SetColor("_TintColor", new Color(1, 1, 1, 54f / 255));
        }
    }
    /// <summary>
    /// Puts each recorded material back on the shader it was grouped under.
    /// </summary>
    public void SetCarUnHiding() {
        foreach (Material material in mycar_solidShader_materials) {
            material.shader = solid_shader;
        }
        foreach (Material material in mycar_alphaShader_materials) {
            material.shader = alpha_shader;
        }
    }
    void UpdateDetectCollisionWithCars() {
        // God mode skips NPC car collision. Road-edge crashes in UpdateMyCarByGravitySense still
        // apply.
        if (Global.isShowGod) {
            return;
        }
        if (Car.HitTestWithActiveCars(mycar_collider)) {
            state = ST_AFTER_COLLIDE;
        }
    }
    void UpdateScore() {
        // Each call adds deltaTime*90. At 60 fps and one call every fifth frame that is 12 * 1.5 =
        // 18 units per second.
        float dis = Time.deltaTime * 90;
        Global.m_distance += dis;
        // NPC car cap grows by one per 1000 distance from a base of 2, up to 10. For example,
        // distance 3500 gives 5.
        Global.maxNpcCarNum = 2 + (int)(Global.m_distance / 1000f);
        Global.maxNpcCarNum = Global.maxNpcCarNum > 10 ? 10 : Global.maxNpcCarNum;
        ui.distance = (int)(Global.m_distance);
        // Score grows by distance times the current multiplier set in the moveSpeed setter.
        Global.m_score += (Global.m_scoreMultiFactor * dis);
        ui.score = (int)(Global.m_score);
    }
    void UpdateCar() {
		// Active cars are updated against a z cutoff behind the camera. Police and NPC spawning
		// run every tenth frame.
		Car.UpdateActiveCars (camera_transform.position.z - camera_car_init_distance);
        if (Time.frameCount % 10 == 0) {
            police.Active();
            NpcCar.GenerateNpcCars();
        }
    }
    ///////////////////////
    public Vector3 GetPhyWorldPoint() {
        // Returns Vector3.zero when the ray under the mouse hits nothing within 10000 units.
        Vector3 point = Vector3.zero;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000f)) {
            point = hit.point;
        }
        return point;
    }
    public bool IsPointInBounds(Bounds _bounds, Vector3 _point) {
        bool flag = false;
        Vector3 min = _bounds.min;
        Vector3 max = _bounds.max;
        // Tests only x and z, inclusive at the edges, so the point's height is ignored.
        if (_point.x >= min.x && _point.x <= max.x && _point.z >= min.z && _point.z <= max.z) {
            flag = true;
        }
        return flag;
    }
    Vector3 GetScreenPoint(Vector3 worldPoint) {
        return Camera.main.WorldToScreenPoint(worldPoint);
    }
    private delegate void Callback();
    public Vector3 moveAcc {
        get {
            // Refills the acceleration from Global.CAR_ACCS whenever its z is zero or less.
            if (_moveAcc.z <= 0) {
                _moveAcc = Global.CAR_ACCS[selectCar];
            }
            return _moveAcc;
        }
        set {
            _moveAcc = value;
        }
    }
    private static void GetCoin(Item item, bool destroyFlag = true) {
        // Adds 5 gold, reparents the coin to the main camera and tweens it away for 0.5 s before
        // disposing it. It leaves the list at once so it cannot be hit again.
        LocalDB.gold += 5 ;
        item.transform.parent = Camera.mainCamera.transform;
        Vector3 v1 = item.transform.localPosition;
        v1.x -= 10;
        v1.y += 15;
        v1.z += 8;
        item.transform.localPositionTo(0.5f, v1).setOnCompleteHandler((c) => {
            item.Dispose();
        });
        scene.list_items.Remove(item);
    }
    public void Brake() {
        // Disables the brake button for 5 s. Speed recovers through the BRAKE branch and
        // ResetSpeed.
        curSpeedState = SPEED_STATE.BRAKE;
        ui.brakeEnabled = false;
        Invoke("EnableBrake", 5f);
    }
    void ResetSpeed() {
        // Only leaves BRAKE; a state set since the brake is kept.
        if (_curSpeedState == SPEED_STATE.BRAKE) curSpeedState = SPEED_STATE.NORMAL;
    }
    void EnableBrake() {
        ui.brakeEnabled = true;
    }
    public SPEED_STATE curSpeedState {
        set {
            // Repeated values are ignored, so sound notifications fire only on change. SPEED_UP
            // starts the run sound and any other state stops it.
            if (_curSpeedState == value) {
                return;
            }
            _curSpeedState = value;
            if(value == SPEED_STATE.SPEED_UP) {
                Facade.Instance.SendNotification(Notifications.PLAY_MUSIC, Global.AU_GAME.run);
            } else {
                Facade.Instance.SendNotification(Notifications.STOP_SOUND, Global.AU_GAME.run);
            }
        }
    }
    /// <summary>
    /// Write-only; only stores the grade.
    /// </summary>
    public SPEED_GRADE curSpeedGrade {
        set {
            if (_curSpeedGrade == value) {
                return;
            }
            _curSpeedGrade = value;
        }
    }

    void ShowCarGas(bool value = true) {
        // Exhaust children named gas1 and gas2 are toggled when present. isShowGas is updated even
        // if neither exists.
        Transform _tran = mycar_transform.FindChild("gas1");
        if (_tran) {
            _tran.gameObject.active = value;
        }
        _tran = mycar_transform.FindChild("gas2");
        if (_tran) {
            _tran.gameObject.active = value;
        }
        isShowGas = value;
    }
    public void ShowBanner() {
        // Requests an embedded ad at the bottom of the screen.
        TaltetixFacade.Instance.ShowAd(AD_MODE.EMBED, AD_POS.DOWN);
    }
}
