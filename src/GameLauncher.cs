/*
 * Base MonoBehaviour for the launcher scenes. It defines the group modes and a handler that
 * returns to the main menu. An extension maps each group mode to a fixed GroupInfo, which holds
 * the group count and the players per group.
 */
using UnityEngine;

public class GameLauncher : MonoBehaviour
{
    public enum GroupMode
    {
        NoGroup,
        TwoVsTwo, //2Groups
        TwoVsTwoVsTwo, //3Groups
        ThreeVsThree, //2Groups
    }
    
    public void Pressed_BackToMainMenuButton() {
        new DataCarrier().LoadScene("MainMenu");
    }
}

/// <summary>
/// The three GroupInfo objects are shared static instances, so every call for a mode returns the
/// same object. NoGroup and any unknown value throw.
/// </summary>
public static class GroupInfoExtention
{
    public static GroupInfo TwoVsTwo=new GroupInfo(2,2);
    public static GroupInfo TwoVsTwoVsTwo=new GroupInfo(3,2);
    public static GroupInfo ThreeVsThree=new GroupInfo(2,3) ;

    public static GroupInfo GetGroupInfo(this GameLauncher.GroupMode groupMode)
    {
        switch (groupMode)
        {
            case GameLauncher.GroupMode.TwoVsTwo: return TwoVsTwo;
            case GameLauncher.GroupMode.TwoVsTwoVsTwo:return TwoVsTwoVsTwo;
            case GameLauncher.GroupMode.ThreeVsThree:return ThreeVsThree;
            case GameLauncher.GroupMode.NoGroup: 
            default: throw new System.Exception("groupMode not supported");
        }
    }
}

public class GroupInfo
{
    public readonly int NumberOfGroups;
    public readonly int NumberOfPlayersInGroups;

    public GroupInfo(int numberOfGroups, int numberOfPlayersInGroups)
    {
        NumberOfGroups = numberOfGroups;
        NumberOfPlayersInGroups = numberOfPlayersInGroups;
    }
}
