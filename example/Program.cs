// The start: loads the game's scene, then reads commands from standard input, one a line, in
// place of the mouse; one frame runs after each, and end of input ends the game.
GameScene scene = new GameScene();
string command;
while ((command = System.Console.ReadLine()) != null)
{
    string answer = scene.Run(command);
    if (answer.Length > 0)
    {
        System.Console.WriteLine(answer);
    }
}
