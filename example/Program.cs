// The host's part: builds the scene named on the command line (Menu by default), then runs one
// command a line from standard input (see README.md).
Host.Start(args.Length > 0 ? args[0] : "Menu");
string line;
while ((line = System.Console.ReadLine()) != null)
{
    try { Host.Command(line); }
    catch (System.Exception e) { System.Console.WriteLine(e.Message); }
}
