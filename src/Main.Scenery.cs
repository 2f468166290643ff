/*
 * Builds a level's scenery from the arguments SceneManager.sceneLoaded passes. It holds three
 * player positions, a 600 by 600 ground, two trees, a rock, water on the Lake scene only, and a
 * scrolling sky. Solid makes the tagged boxes that projectiles hit. Flowing gives a surface a
 * material whose texture offset MovingTextureOffset scrolls.
 */
using Gameplay;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;

/// <summary>
/// What each level's scene holds: the scenery, with the player's positions, the ground and blank
/// placeholders for its trees, rocks, water and sky.
/// </summary>
public static partial class Main
{
    static void BuildScenery(Scene scene, LoadSceneMode mode)
    {
        var go = new GameObject("Scenery");
        // Kept inactive while it is filled and switched on at the end, so the Scenery component
        // wakes with its positions already set.
        go.SetActive(false);
        var scenery = go.AddComponent<Scenery>();
        Transform t = go.transform;

        scenery.playerPositionTransforms = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Positions at x −4, 0 and 4, five metres up; i = 0 gives 4 × (0 − 1) = −4.
            scenery.playerPositionTransforms[i] = Child(t, "PlayerPosition" + (i + 1), new Vector3(4 * (i - 1), 5, 0)).transform;
        }

        // A box one metre high centred at −0.5, so the ground's top lies at y 0, where ground
        // searches land.
        Solid(t, "Ground", new Vector3(0, -0.5f, 0), new Vector3(600, 1, 600), "Untagged");
        Solid(t, "Tree", new Vector3(-45, 4, 40), new Vector3(1, 8, 1), "Wood");
        Solid(t, "Tree", new Vector3(50, 4, 60), new Vector3(1, 8, 1), "Wood");
        Solid(t, "Rock", new Vector3(30, 1, 25), new Vector3(3, 2, 3), "Stone");
        if (scene.name == "Lake")
        {
            // A box 0.02 high centred at 0.01, so its top is at 0.02, just above the ground's top
            // at 0.
            GameObject water = Solid(t, "Water", new Vector3(0, 0.01f, 120), new Vector3(200, 0.02f, 80), "Water");
            Flowing(water, "_MainTex", 0.02f);
        }
        GameObject sky = Child(t, "Sky", new Vector3(0, 200, 0));
        Flowing(sky, "_MainTex", 0.005f);

        go.SetActive(true);
    }

    /// <summary>
    /// A blank box that arrows hit; its tag picks the hit's sound.
    /// </summary>
    static GameObject Solid(Transform parent, string name, Vector3 position, Vector3 size, string tag)
    {
        GameObject solid = Child(parent, name, position);
        solid.tag = tag;
        solid.AddComponent<BoxCollider>().size = size;
        solid.AddComponent<MeshRenderer>();
        return solid;
    }

    static void Flowing(GameObject surface, string textureName, float speed)
    {
        // Each surface gets its own material, so the water and the sky scroll at their own speeds.
        var material = new Material(Shader.Find("Unlit/Texture")) { name = surface.name };
        var renderer = surface.GetComponent<MeshRenderer>();
        // A surface made by Solid already has a renderer; any other surface gets one added here.
        if (renderer == null)
        {
            renderer = surface.AddComponent<MeshRenderer>();
        }
        renderer.material = material;
        var flow = surface.AddComponent<MovingTextureOffset>();
        flow.material = material;
        flow.textureName = textureName;
        // Only the x offset is given a speed, so the texture scrolls along one axis.
        flow.moveSpeedX = speed;
    }
}
