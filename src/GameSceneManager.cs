/*
 * Scene changes of the game: s_LoadScene is set while a scene loads (NetworkController leaves the
 * queued server events queued meanwhile), and onEnterScene is raised once the new scene is in.
 * Every scene holds the register of its monsters (RegionManager), its drops (DropFunction), the
 * game camera that follows the hero (CameraController), the root of effects and name plates
 * (SceneEffectRoot) and the hero's object at the scene's start point, the same in every scene; the
 * hero's object carries the parts that the scripts read: his navigation agent, which walks him,
 * and his name plate.
 */
using UnityEngine;

public static class GameSceneManager
{
    public delegate void SceneDelegate();

    public static SceneDelegate onEnterScene;

    public static bool s_LoadScene;

    public static Vector3 StartPoint = new Vector3(0f, 0f, -6f);

    public static void LoadScene(string sceneName)
    {
        s_LoadScene = true;
        BundlesController.m_Instance.LoadLevel(sceneName);
        new GameObject("RegionManager").AddComponent<RegionManager>();
        new GameObject("DropFunction").AddComponent<DropFunction>();
        new GameObject("Game Camera", typeof(Camera)).AddComponent<CameraController>();
        new GameObject("SceneEffectRoot").AddComponent<SceneEffectRoot>();
        CreateHero();
        s_LoadScene = false;
        if (onEnterScene != null)
        {
            onEnterScene();
        }
    }

    /// <summary>The hero's object: a player (layer 8) with the hero's health and number in the room, his navigation agent and his name plate.</summary>
    private static void CreateHero()
    {
        Hero hero = Hero.MyHero;
        GameObject obj = new GameObject(hero.Name);
        obj.layer = 8;
        obj.transform.position = StartPoint;
        obj.AddComponent<BoxCollider>();
        Health health = obj.AddComponent<Health>();
        health.m_IsPlayer = true;
        if (hero.HP <= 0)
        {
            hero.HP = hero.MaxHP;
        }
        health.maxHealth = hero.MaxHP;
        health.health = hero.HP;
        RoleData roleData = obj.AddComponent<RoleData>();
        roleData.DataRaw = hero.myRoleData;
        roleData.nPlayerId = MultiplayManager.Instance.MyPlayerId;
        obj.AddComponent<PlayerAnimation>();
        obj.AddComponent<NavMeshAgent>();
        obj.AddComponent<UIHeaderInfor>().m_roleData = roleData;
        hero.heroObj = obj;
        hero.m_Controller = obj.AddComponent<PlayerController>();
    }
}
