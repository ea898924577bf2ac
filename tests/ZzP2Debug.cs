public class ZzP2Debug : AdventureJobsTest, System.IDisposable
{
    public new void Dispose() { System.IO.File.AppendAllText("/tmp/p2log.txt", log.ToString()); base.Dispose(); }
}
