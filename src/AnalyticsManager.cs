/*
 * Static helpers that report level starts and ends to Unity Analytics as custom events.
 * LevelManager calls the start report from its Start, and calls the end report when the player
 * dies or wins. Most parameters prefix the scene name with an underscore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager {
    const string LevelStarted_Event = "LevelStarted";
    const string LevelEnded_Event = "LevelEnded";
    const string LevelEnded_wResult_Event = "LevelEndedWithResult";

    const string LevelWon_Event = "DidWin_Level";
    const string LevelLost_Event = "DidLose_Level";

    public static void SendLevelStartedEvent(string sceneName) {
        var parameters = new Dictionary<string, object>();
        parameters.Add("level", "_" + sceneName);
        Analytics.CustomEvent(LevelStarted_Event, parameters);
    }

    public static void SendLevelEndedEvent(string sceneName, bool didWin) {
        var parameters = new Dictionary<string, object>();
        parameters.Add("level", "_" + sceneName);
        parameters.Add("didWin", didWin);
        Analytics.CustomEvent(LevelEnded_Event, parameters);

        // The one dictionary is reused for all three events, so Clear keeps earlier keys out of
        // the next event. For example, a won "Level 2" gives "Level 2_True" here.
        parameters.Clear();
        parameters.Add("Level_Finished", sceneName + "_" + didWin);
        Analytics.CustomEvent(LevelEnded_wResult_Event, parameters);

        parameters.Clear();
        parameters.Add("levelname", "_" + sceneName);
        if (didWin)
            Analytics.CustomEvent(LevelWon_Event, parameters);
        else
            Analytics.CustomEvent(LevelLost_Event, parameters);
    }
}
