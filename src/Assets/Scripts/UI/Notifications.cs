public sealed class Notifications
{
    public const int SHOW_COUNTDOWN = 0;//开始倒计时
    public const int PLAY_SOUND = 1;//播放音效
    public const int STOP_SOUND = 2;//停止所有音效
    public const int PLAY_MUSIC = 3;//播放无声音乐
    public const int PLAY_BGMUSIC = 4;//播放有声音乐（游戏中背景音乐）
    public const int SHOW_MAIN = 5;//显示主菜单界面
    public const int HIDE_MAIN = 6;//隐藏主菜单界面
    public const int SHOW_HELP = 7;//显示帮助界面
    public const int HIDE_HELP = 8;//隐藏帮助界面
    public const int SHOW_RANK = 9;//显示排行榜
    public const int SHOW_RATE = 10;//显示推荐界面
    public const int LOAD_GAME = 11;//加载游戏场景
    public const int SHOW_SELECT_CAR = 12;//显示选择车子界面
    public const int HIDE_SELECT_CAR = 13;//隐藏选择车子界面
    public const int SHOW_NOT_ENOUGH_GOLD = 14;//显示金币不足界面
    public const int SHOW_EXIT = 15;//显示退出界面
    public const int START_GAME = 16;//开始游戏
    public const int RESTART_GAME = 17;//重新开始游戏
    public const int PAUSE_GAME = 18;//暂停游戏
    public const int GAME_OVER = 19;//游戏结束
    public const int RESUME_GAME = 20;//继续游戏
    public const int SOUND_OFF = 21; //静音开关
}
