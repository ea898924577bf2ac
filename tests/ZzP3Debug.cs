using System.Linq;
using System.Reflection;
using SylaVio;
using UnityEngine;
using Xunit;
public class ZzP3Debug : HostTest
{
    static void Out(string s) { System.IO.File.AppendAllText("/tmp/p3/out.txt", s + "\n"); }
    void T(string to) { Do("touch BottleSpawner Pools/Pilferer/Pilferer(Clone)/Bottle"); Do("touch Pools/ScoreItems/Bottle(Clone) " + to); }
    [Fact]
    public void Dbg()
    {
        Start("CatchTheBottle");
        Do("click UI/GamePreStartCanvas/Start");
        Run(13f);
        for (int i = 0; i < 45; i++) T("Player/Catcher");
        Run(30f);
        Do("click UI/GamePlayCanvas/Pause");
        Do("click UI/GamePauseCanvas/Resume");
        Run(4f);
        for (int i = 0; i < 3; i++) T("Killer");
        Run(2f);
        Do("click UI/PreGameOverCanvas/Watch");
        Run(4f);
        for (int i = 0; i < 1; i++) T("Killer");
        Run(2f);
        Do("click UI/PreGameOverCanvas/Decline");
        Run(2f);
        Do("click UI/GameOverCanvas/Leaderboard");
        Do("click UI/GameOverCanvas/Exit");
        Do("click UI/ExitCanvas/No");
        Do("click UI/GameOverCanvas/Restart");
        Run(3f);
        Out(log.ToString());
    }
}
