/*
 * The guild missions of an UpdateMissionState reply (its MISSION_ID): MissionControl carries only
 * the step and the reward flags, the other missions their progress too.
 */
public enum GuildMissionEnum
{
    MissionControl = 2,
}
