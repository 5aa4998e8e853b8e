/// <summary>
/// Times a sequence of code points. Start resets the shared Stopwatch, each Print appends the total
/// and since-previous milliseconds for its marker to a buffer, and Stop halts timing, passes the
/// buffer to Helpers.Log and clears it.
/// </summary>
public static class StopWatch
{
    private static long lastTime;
    private static string output;
    private static System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();

    public static void Start()
    {
        output = string.Empty;
        lastTime = 0;
        stopWatch.Reset();
        stopWatch.Start();
    }

    public static void Print(string marker)
    {
        long elapsed = stopWatch.ElapsedMilliseconds;
        long delta = elapsed - lastTime;
        lastTime = elapsed;
        output += "SW " + marker + " - Elapsed: " + elapsed + " (" + delta + ")\n";
    }

    public static void Stop()
    {
        stopWatch.Stop();
        Helpers.Log("Finished:" + output);
        output = string.Empty;
    }
}
