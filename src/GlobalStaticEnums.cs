using UnityEngine;

/// <summary>
/// In WinDialog, sQuest shows stars as a number rather than star icons.
/// </summary>
public enum LevelsWorlds //types of params space
{
    simple,
    GroundWorld = simple,
    underwater,
    space,
    sQuest
}

public enum LevelAccessType // level open or close?
{
    close,
    open,
    done
}

/// <summary>
/// The default value is world simple, level 0.
/// </summary>
public struct LastOpenedLevelType
{
    public LevelsWorlds world;
    public int level;
}

public enum DurectionTruck
{
    left,
    right,
    up,
    down
}

public enum adsPoint //точки вывода рекламы
{
    endLevel,
    restart,
    help
}
