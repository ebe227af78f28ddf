using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Helpers for driving a match through the host: reaching the scene, and touches in world terms.
public static class Match
{
    static readonly string[] Levels = { "onEasyBtnClk", "onNormalBtnClk", "onHardBtnClk" };

    public static IEnumerable<string> ToClassic(int level = 0, int own = 3, int opp = 1)
    {
        yield return "wait 3.2";
        yield return "send Canvas/MainPanel onStartBtnClk";
        yield return "send Canvas/LevelPanel " + Levels[level];
        yield return "send Canvas/PlayerCountryPanel onCountryBtnClk " + own;
        yield return "send Canvas/EnemyCountryPanel onCountryBtnClk " + opp;
        yield return "wait 1.2";
    }

    public static Vector3 Ball => GameController.instance.pingpong.position;
    public static Vector3 Player => GameObject.Find("Player").transform.position;
    public static Vector3 Enemy => GameObject.Find("Enemy").transform.position;

    // The touch that puts the player's paddle at (x, z): the screen point of that spot on the touch plane.
    public static string Touch(float x, float z)
    {
        Transform cam = Camera.main.transform;
        // The spot is moved into camera space. Its x and y over its depth z are where it falls on
        // the image plane.
        Vector3 p = Quaternion.Inverse(cam.rotation) * (new Vector3(x / 0.9f, 1.55f, z) - cam.position);
        // fieldOfView is vertical and in degrees. Multiplying by pi/360 gives half the angle in
        // radians, e.g. 60 gives tan 30° = 0.577.
        float tan = (float)Math.Tan(Camera.main.fieldOfView * Math.PI / 360), aspect = Screen.width / (float)Screen.height;
        // A point on the camera's axis has p.x = p.y = 0, which gives the screen centre (width/2,
        // height/2).
        float sx = (p.x / p.z / (tan * aspect) + 1) / 2 * Screen.width, sy = (p.y / p.z / tan + 1) / 2 * Screen.height;
        // Invariant formatting keeps the decimal point a '.' whatever the machine's culture.
        return FormattableString.Invariant($"touch {sx:F1} {sy:F1}");
    }

    // Frames with the paddle kept in the ball's way, until the condition holds.
    public static IEnumerable<string> Follow(Func<bool> until, int frames = 600)
    {
        // The clamp keeps the touch within x ±1.2 even when the ball goes wide.
        for (int i = 0; i < frames && !until(); i++) yield return Touch(Mathf.Clamp(Ball.x, -1.2f, 1.2f), -0.74f);
    }

    public static IEnumerable<string> WaitUntil(Func<bool> until, int frames = 1200)
    {
        // Each wait is about one frame at 60 a second. After the limit (1200, about 20 s) it just
        // stops, so callers must assert the condition themselves.
        for (int i = 0; i < frames && !until(); i++) yield return "wait 0.0167";
    }

    /// <summary>
    /// GetField returns null for an unknown name, so a wrong field name throws
    /// NullReferenceException here.
    /// </summary>
    public static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    public static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
