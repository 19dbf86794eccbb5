/// <summary>
/// Full user record that extends the basic public profile with group, xp, trophy, time, tutorial
/// and account fields. coin starts at 100 until it is set. Level is recomputed from xp on every
/// read through PlayerLevelCalculator.
/// </summary>
public class User : UserProfileBasic
{
    public int group_id;
    public int xp;

    public int dailytrophy;
    public int weeklytrophy;
    public int totaltrophy;

    public long spintime;
    public bool telegram_claimed;
    public bool instagram_claimed;

    public string language;

    public long promotiondate;
    public long lastlogindate;
    public string promotion_pack;
    public int tutorial_item;
    public int tutorial_step;
    public bool tutorial_finish;
    public int spinvideo;

    public int promote_clan;
    public int edit_name_count;
    public long in_game_chat;
    public long mute;

    public string phone_number;
    public string gmail_account;

    public int coin = 100;

    public int Level => PlayerLevelCalculator.GetCurrentLevel(xp);
}

public class UserProfileBasic
{
    public ulong id;
    public string name;
    public string dice;
    public string ring;
    public string symbol;
    public int colour4;
    public int colour6;
    public float avg_win_rank;
    public long vip;
}
