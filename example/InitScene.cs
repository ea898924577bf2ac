// Builds the scene as its scene file would hold it: "common" (kept across loads) with its "config".
using UnityEngine;
using SylaVio;

public static class InitScene
{
    public static void Build()
    {
        // The loader, blackLoader and exit objects are built while active and are hidden only
        // after the exit buttons have been wired.
        GameObject go = Make.Object("common");
        Common common = go.AddComponent<Common>();
        Make.Add<Config>("config", go.transform);
        common.initSceneName = Scenes.Menu;
        common.loader = Make.Object("loader", go.transform);
        common.blackLoader = Make.Object("blackLoader", go.transform);
        common.exitGO = Make.Object("exit", go.transform);
        Make.Button("yes", common.exitGO.transform, common.ExitGame);
        Make.Button("no", common.exitGO.transform, common.HideExitCanvas);
        common.loader.SetActive(false);
        common.blackLoader.SetActive(false);
        // While exit is hidden, Host reports its buttons as not clickable. Host.Find still reaches
        // them as common/exit/yes through the active root.
        common.exitGO.SetActive(false);
        common.googleAnalyticHandler = go.AddComponent<GAGameAnalyticHandler>();
        common.googleAnalyticHandler.googleAnalytics = go.AddComponent<GoogleAnalyticsV4>();
        // The two analytics handlers sit on common next to Common; only the first receives a
        // tracker component of its own.
        common.unityAnalyticHandler = go.AddComponent<UnityGameAnalyticHandler>();
    }
}
