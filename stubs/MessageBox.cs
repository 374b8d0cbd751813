// Stand-in for MonoGame's Microsoft.Xna.Framework.Input.MessageBox, which DesktopGL does not
// implement: the phone's dialog is the console here. It prints the title, the text and the
// numbered buttons, and completes with the number typed on standard input, or null (dismissed)
// at the end of input or for anything else. The game keeps running while it waits. As on the
// phone, one dialog is open at a time: a Show while one is open prints and reads nothing, and
// completes as dismissed when the open dialog closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Input
{
    public static class MessageBox
    {
        static readonly object openLock = new object();
        static Task<int?> openDialog = Task.FromResult<int?>(null);

        public static Task<int?> Show(string title, string description, IEnumerable<string> buttons)
        {
            lock (openLock)
            {
                if (!openDialog.IsCompleted)
                {
                    return openDialog.ContinueWith(dialog => (int?)null);
                }
                List<string> buttonList = buttons.ToList();
                Console.WriteLine("== " + title + " ==");
                Console.WriteLine(description);
                for (int i = 0; i < buttonList.Count; i++)
                {
                    Console.WriteLine(i + ": " + buttonList[i]);
                }
                openDialog = Task.Run(() =>
                {
                    string answer = Console.ReadLine();
                    int button;
                    if (answer != null && int.TryParse(answer.Trim(), out button) && button >= 0 && button < buttonList.Count)
                    {
                        return (int?)button;
                    }
                    return null;
                });
                return openDialog;
            }
        }
    }
}
