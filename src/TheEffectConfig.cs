/*
 * Holds tuning values as public static fields shared with other classes such as LevelManager and
 * LevelSelection. They cover world names, ball speeds and durations for movement effects, bullet
 * and ball counts, star totals for unlocking worlds, scoring, classic-mode defaults and ball-group
 * percentages. The fields are not readonly, so any code can change them at run time and every
 * reader then sees the new value.
 */
using UnityEngine;

public class TheEffectConfig {
    /// <summary>
    /// Read by LevelSelection.SetNameForWorld, where world 1 shows M_STR_NAME_WORLD_0 and so on up
    /// to world 4 with M_STR_NAME_WORLD_3.
    /// </summary>
    public static string M_STR_NAME_WORLD_0 = "MOUTAIN LAND";
    public static string M_STR_NAME_WORLD_1 = "SKULL LAND";
    public static string M_STR_NAME_WORLD_2 = "FIRE LAND";
    public static string M_STR_NAME_WORLD_3 = "DEAD LAND";

    public static float M_FSPEED_OF_BALL_IN_GUN = 1f;
    //	LIST BALL EFFECT
    public static float M_FBALL_MOVE_SLOW_TIME = 5f;
    public static float M_FBALL_MOVE_SLOW_SPEED = 0.005f;
    public static float M_FBALL_ROTATION_SLOW_SPEED = -0.7f;

    public static float M_FBALL_MOVE_FAST_TIME = 2f;
    public static float M_FBALL_MOVE_FAST_SPEED = 0.1f;
    public static float M_FBALL_MOVE_FASTER_SPEED = 0.04f;

    public static float M_FBALL_ROTATION_FAST_SPEED = -8f;
    public static float M_FBALL_MOVE_FAST_SPEED_END = 0.4f;
    public static float M_FBALL_ROTATION_FAST_SPEED_END = -6.5f;

    public static float M_FBALL_MOVE_STOP_TIME = 5f;
    /// <summary>
    /// No initializer, so this field and the next start at 0.
    /// </summary>
    public static float M_FBALL_MOVE_STOP_SPEED;
    public static float M_FBALL_ROTATION_STOP_SPEED;

    public static float M_FBALL_ROLLBACK_SPEED = -0.2f;
    public static float M_FBALL_ROTATION_ROLLBACK_SPEED = -1.7f;
    public static float M_FBALL_ROLLBACK_NORMAL_SPEED = -0.2f;
    public static float M_FBALL_ROLLBACK_TIME = 4f;

    public static float M_FPERCENT_ROLLBACK_PATH = 0.2f;
    public static float M_FPERCENT_OF_PATH_ROLLBACK_REVIVE = 0.5f;

    public static float M_FBALL_MOVE_NORMAL_SPEED = 0.007f;
    public static float M_FBALL_ROTATION_NORMAL_SPEED = -1.5f;
    //	List ball Resource
    public static int M_INUMBER_OF_THUNDER_BULLET = 3;
    public static int M_INUMBER_OF_ARROW_BULLET = 5;
    public static int M_INUMBER_OF_7COLORBALL = 3;

    //	BULLET SUPPORT
    public static int M_INUM_OF_BULLET_SUPPORT = 3;
    public static float M_FTIME_DELAY_SHOOT_SUPPORT = 1f;

    //	TOTAL STAR EACH WORLD IS NEED TO UNLOCK
    public static int M_TOTAL_STAR_TO_UNLOCK_WORLD_2 = 80;
    public static int M_TOTAL_STAR_TO_UNLOCK_WORLD_3 = 100;
    public static int M_TOTAL_STAR_TO_UNLOCK_WORLD_4 = 120;

    //	ARROW IS SHOWED
    public static int M_INUM_TIME_SHOW_ARROW = 10;

    //	COMBO CAL
    public static float M_FCOMBO_TIMEOUT = 0.5f;

    /// <summary>
    /// LevelManager multiplies this by a level's ball total to get the target score, then grades a
    /// score against that target with the three fractions below.
    /// </summary>
    public static int M_ISCORE_EACH_BALL = 200;
    /// <summary>
    /// Not set here, so it starts at 0.
    /// </summary>
    public static int M_ITAGET_SCORE_THIS_LEVEL;
    public static float M_FPERCENT_GET_1_STAR = 0.5f;
    public static float M_FPERCENT_GET_2_STAR = 0.7f;
    public static float M_FPERCENT_GET_3_STAR = 0.83f;

    public static float FGEN_BALL_DELAY_TIME = 1.5f;
    public static float M_FDISTANCE_OF_SUPORTER = 4f;

    /// <summary>
    /// Used by LevelManager for classic levels beyond the data: a default speed, and a ball count
    /// of 50 plus 30 per level above the maximum.
    /// </summary>
    public static int M_ITOTAL_BALL_OF_CLASSIC_MODE_DEFAULT = 50;
    public static float M_FSPEED_OF_CLASSIC_MODE_DEFAULT = 0.5f;
    public static int M_IDIFFERANCE_OF_TWO_LEVEL_CLASSIC_MODE = 30;

    /// <summary>
    /// The five group percentages add up to 100 (45 + 35 + 13 + 5 + 2).
    /// </summary>
    public static int M_IPERCENT_GROUP_1_BALL = 45;
    public static int M_IPERCENT_GROUP_2_BALL = 35;
    public static int M_IPERCENT_GROUP_3_BALL = 13;
    public static int M_IPERCENT_GROUP_4_BALL = 5;
    public static int M_IPERCENT_GROUP_5_BALL = 2;
}
