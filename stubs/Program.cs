// Stand-in for the phone's launcher: it starts the MainLauncher activity, Activity1, and the
// system calls its OnCreate, as Android does when the app icon is tapped.
namespace MoneyRunner
{
    public static class Program
    {
        public static void Main()
        {
            new Activity1().Launch(null);
        }
    }
}
