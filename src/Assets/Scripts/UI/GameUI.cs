/*
 * In-game HUD that caches its child widgets in Start, becomes the static instance, clears the
 * BaseUI back list and registers a GameMediator. Score, distance, speed, time and life setters
 * write straight to labels or the bar scale, so the score and distance getters parse the label
 * text back. Escape or Home toggles pause through facade notifications. The magnet and god icons
 * pair a show that sets a Global flag with a tweened hide that clears it.
 */
using UnityEngine;
using IceEngine.Utils;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class GameUI : MonoBehaviour
{
    public static GameUI instance = null;
    private GameObject BLOOD_EFFECT;
    private int selectCar;

    private UISpriteAnimation _scoreTimes;
    private UILabel _score;
    private UILabel _distance;
    private UILabel _time;
    private UILabel _speed;
    private Transform _life;

    private UISlider leftAcc;
    private UISlider rightAcc;
    private UISprite magnet;
    private UISprite god;
    private UIButton brake;

    void Start()
    {
        instance = this;
        BaseUI.ClearShowList();
        var trans = this.transform;
        // Child names must match the prefab, and Start must run before Reset or any property
        // setter, since they use these fields.
        BLOOD_EFFECT = trans.FindChild("BloodEffect").gameObject;
        brake = trans.FindChild("BtnBrake").GetComponent<UIButton>();

        _life = trans.FindChild("Life");
        // One life unit is a quarter of the bar's starting width, matching the 0 to 4 clamp in
        // life; e.g. a width of 200 gives 50 per life.
        _lifeDeltaW = _life.localScale.x / 4f;
        _distance = trans.FindChild("DistanceTxt").GetComponent<UILabel>();
        _score = trans.FindChild("ScoreTxt").GetComponent<UILabel>();
        _time = trans.FindChild("TimeTxt").GetComponent<UILabel>();
        _speed = trans.FindChild("SpeedTxt").GetComponent<UILabel>();
        _scoreTimes = trans.FindChild("ScoreTimes").GetComponent<UISpriteAnimation>();
        magnet = trans.FindChild("IconMagnet").GetComponent<UISprite>();
        god = trans.FindChild("IconSuper").GetComponent<UISprite>();
        Facade.Instance.RegisterMediator(new GameMediator());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            // The same keys toggle: resume when paused, otherwise pause and show an interstitial
            // ad.
            if (Global.m_gamePause)
            {
                Facade.Instance.SendNotification(Notifications.RESUME_GAME);
            }
            else
            {
                Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
                TaltetixFacade.Instance.ShowAd(AD_MODE.INSERT_AD, AD_POS.GAME_PAUSE_INSERT);
            }
        }
    }

    public void Reset(bool resetAll = true)
    {

        Global.isShowMagnet = false;
        magnet.gameObject.SetActiveRecursively(false);
        Global.isShowGod = false;
        god.gameObject.SetActiveRecursively(false);
        this.scoreTimes = 1;
        ShowBlood(0);
        // With resetAll false, time, score and distance are kept, while icons, multiplier, blood
        // and speed are reset either way.
        if (resetAll)
        {
            this.time = 0;
            this.score = 0;
            this.distance = 0;
        }

        this.brakeEnabled = true;
        // Speed is zeroed, then tweened by name through the speed property up to the start speed
        // over 2 seconds.
        this.speed = 0;
        Go.to(this, 2, new GoTweenConfig()
            .floatProp("speed", Global.START_CAR_SPEED.z)
        );
    }

    public void StartGame()
    {
        selectCar = LocalDB.selectCar;
        this.brakeEnabled = true;
        Go.to(this, 2, new GoTweenConfig()
            .floatProp("speed", Global.START_CAR_SPEED.z)
        );
    }

    #region 受伤血屏效果
    public void ShowBlood(float alpha = 1)
    {
        if (BLOOD_EFFECT == null) return;
        // Any positive alpha shows the overlay and applies to every child sprite; zero or less
        // hides it.
        if (alpha > 0)
        {
            if (!BLOOD_EFFECT.active)
                BLOOD_EFFECT.SetActiveRecursively(true);
            var sprites = BLOOD_EFFECT.GetComponentsInChildren<UISprite>();
            foreach (var sp in sprites)
            {
                sp.alpha = alpha;
            }
        }
        else
        {
            if (BLOOD_EFFECT.active)
                BLOOD_EFFECT.SetActiveRecursively(false);
        }
    }
    #endregion

    #region score
    public int score
    {
        get { return int.Parse(_score.text); }
        set { _score.text = value.ToString(); }
    }
    public int scoreTimes
    {
        // The multiplier is stored as an animation frame, frame = multiplier - 1; e.g. scoreTimes
        // = 3 stops on frame 2.
        get { return _scoreTimes.currentFrame + 1; }
        set { _scoreTimes.gotoAndStop(value - 1); }
    }
    #endregion
    public int distance
    {
        get { return int.Parse(_distance.text); }
        set { _distance.text = value.ToString(); }
    }
    private float _speedNum;
    public float speed
    {
        get { return _speedNum; }
        set
        {
            // Until StartGame sets selectCar it is 0, so the first car's limit applies, and a
            // negative choice ignores writes. Larger values are capped at the car's maximum, and
            // the label shows the truncated integer.
            if (_speedNum == value)
                return;

            if (selectCar < 0)
                return;

            var maxSpeed = Global.MAX_CAR_SPEED[selectCar];
            _speedNum = value > maxSpeed ? maxSpeed : value;
            _speed.text = ((int)_speedNum).ToString();
        }
    }

    private int _timeNum;
    public int time
    {
        get { return _timeNum; }
        set
        {
            if (_timeNum == value)
                return;
            _timeNum = value;
            // The value is passed to the formatter as milliseconds; timeStr returns this formatted
            // text.
            _time.text = TimeUtil.FormatMilliSecondsToString(_timeNum, 2, false);
        }
    }

    public string timeStr
    {
        get { return _time.text; }
    }

    private int _lifeNum;
    private float _lifeDeltaW;
    public int life
    {
        get { return _lifeNum; }
        set
        {
            if (_lifeNum == value)
                return;
            // Setting 6 stores 4 and sets the width to 4 × _lifeDeltaW. The early return compares
            // the raw value, so writing 6 again repeats the clamp.
            _lifeNum = value > 4 ? 4 : (value < 0 ? 0 : value);
            var scale = _life.localScale;
            _life.localScale = new Vector3(_lifeNum * _lifeDeltaW, scale.y, scale.z);
        }
    }

    private void OnClick()
    {
        var btnName = UICamera.lastHit.collider.gameObject.name;
        switch (btnName)
        {
            case "BtnBrake":
                Game.Instance.Brake();
                break;
        }
    }

    /// <summary>
    /// 显示磁力图标
    /// </summary>
    public void ShowManget()
    {
        var trans = magnet.gameObject.transform;
        // Killing a pending hide tween stops its completion from hiding the icon or clearing the
        // flag after this show.
        Go.killAllTweensWithTarget(trans);
        magnet.MakePixelPerfect();
        magnet.alpha = 1;
        magnet.gameObject.SetActiveRecursively(true);
        Global.isShowMagnet = true;
    }

    public void HideMagnet(float duration)
    {
        // The flag stays true until the scale tween completes after duration seconds.
        Go.to(magnet.gameObject.transform, duration, new GoTweenConfig()
            .scale(1.2f)
            .onComplete(delegate { magnet.gameObject.SetActiveRecursively(false); Global.isShowMagnet = false; })
		);
    }

    public void ShowGod()
    {
        Go.killAllTweensWithTarget(god.gameObject.transform);
        god.MakePixelPerfect();
        god.alpha = 1;
        god.gameObject.SetActiveRecursively(true);
        Global.isShowGod = true;
    }

    public void HideGod(float duration, System.Action callback)
    {
        // The callback, if given, runs only after the icon is hidden and the flag cleared.
        Go.to(god.gameObject.transform, duration, new GoTweenConfig()
            .scale(1.2f)
            .onComplete(delegate { god.gameObject.SetActiveRecursively(false); Global.isShowGod = false; if (callback != null)callback(); })
		);
    }

    public bool brakeEnabled
    {
        set
        {
            // Disabling the collider blocks clicks at once, while the sprite fades to alpha 1 or 0
            // over 0.3 seconds.
            brake.GetComponent<BoxCollider>().enabled = value;
            var sp = brake.GetComponentInChildren<UISlicedSprite>();
            Go.to(sp, 0.3f, new GoTweenConfig().floatProp("alpha", value ? 1 : 0)); 
        }
    }
}
