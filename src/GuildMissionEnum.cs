/*
 * The guild missions of an UpdateMissionState reply (its MISSION_ID): MissionTarget carries the
 * mission's progress, MissionControl only the step and the reward flags.
 */
public enum GuildMissionEnum
{
    MissionTarget = 1,
    MissionControl = 2,
}
