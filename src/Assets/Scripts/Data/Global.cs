/*
 * Holds the tuning tables, one entry per car index, and static fields shared across scripts during
 * play.
 */
using UnityEngine;

/// <summary>
/// 游戏常量与全局状态（车辆数组按 CarType 索引）
/// </summary>
public class Global
{
    public static readonly Vector3 START_CAR_SPEED = new Vector3(0, 0, 40f);

    /// <summary>
    /// Car 0 is priced 0; each later car costs more.
    /// </summary>
    public static readonly int[] CAR_PRICE = { 0, 2000, 5000, 10000 };
    public static readonly int[] CAR_LIFE = { 2, 3, 3, 4 };
    /// <summary>
    /// With SPEED_RATE, each car's top speed turns the needle 240 degrees, e.g. 90 × 240/90 = 240.
    /// </summary>
    public static readonly float[] MAX_CAR_SPEED = { 90f, 100f, 110f, 120f };
    public static readonly Vector3[] CAR_ACCS = { new Vector3(0, 0, 10f), new Vector3(0, 0, 12f), new Vector3(0, 0, 14f), new Vector3(0, 0, 16f) };
    //速度表指针每单位速度转动的角度
    public static readonly float[] SPEED_RATE = { 240f / 90f, 240f / 100f, 240f / 110f, 240f / 120f };
    public static readonly float[] SCORE_MULTI_STEP = { 10f, 12f, 14f, 16f };
    public static readonly float[] MY_CAR_MASS = { 1f, 1.2f, 1.4f, 1.6f };
    public static readonly float[] MY_CAR_DRAG = { 1f, 1f, 1.5f, 1.5f };

    public static bool m_gamePause = false;
    public static float m_score = 0;
    public static float m_distance = 0;
    public static int m_scoreMultiFactor = 1;
    public static int maxNpcCarNum = 2;
    public static bool isShowMagnet = false;
    public static bool isShowGod = false;

    //音效编号，对应场景中 IceAudio 的 clips
    public class AU_MAIN
    {
        public const int click = 0;
    }

    /// <summary>
    /// These ids follow the clip order passed to Audio in the Game scene, where click is 0.
    /// </summary>
    public class AU_GAME
    {
        public const int collision = 1;
        public const int turn = 2;
        public const int coins = 3;
        public const int run = 4;
        public const int start = 5;
        public const int bgm = 6;
    }
}

/// <summary>
/// Values 0 to 3 match the four entries of each per-car array and the car numbers of Car/MyCar0 to
/// Car/MyCar3.
/// </summary>
public class CarType
{
    public const int FISRT_CAR = 0;
    public const int SECOND_CAR = 1;
    public const int THIRD_CAR = 2;
    public const int FOURTH_CAR = 3;
}
