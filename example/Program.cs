// Starts in the main menu, then runs one typed command a line until the input ends.
Host.LoadScene("MainMenuScene");
string line;
while ((line = System.Console.ReadLine()) != null) {
    Host.Run(line);
}
