using UnityEngine;
using static Build;

/// <summary>
/// A game's info panel: history, unclaimed tickets, results, rules, pay check and the report.
/// </summary>
static class InfoScenes
{
    public static InfoPanel Build(Transform game)
    {
        return Add<InfoPanel>("InfoPanel", game, false);
    }
}
