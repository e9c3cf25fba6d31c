// The example: plays the host (Unity and the web page) for one scene. Usage:
//   dotnet run --project examples/Scene -- marker <id>... | surface | editor <id>...  [desktop]
// then one command a line on standard input (see Scene.Run).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var scene = Scene.Build(args);
        string line;
        while ((line = Console.ReadLine()) != null) scene.Run(line);
    }
}
