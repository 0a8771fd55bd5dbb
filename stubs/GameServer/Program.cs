// Stand-in for the game's web server and download server; filled by its own issue.
public static class Program
{
	public static int Main(string[] args) { return 0; }
}
