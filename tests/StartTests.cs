/*
 * Runs the program once and checks that its log shows each step, from main menu to mission
 * complete, in that order.
 */
using Xunit;

public class StartTests : HostTest {
	[Fact]
	public void StartGoesFromTheMenuThroughTheLoadingScreenToEveryCheckpoint(){
		Assert.Equal(0, Program.Main());
		string text = log.ToString();
		int at = 0;
		foreach(string step in new[]{ "Loaded scene MainMenu", "Player starts level 1 of chapter 1", "Loaded scene Dehavilland Beaver",
			"first-time text", "Loaded scene Game", "fired: Take off", "fired: Climb", "fired: Fly through the gate", "fired: Leave the airport", "Mission complete" }){
			// Searching from the previous match keeps the order strict; a missing or out-of-order
			// step gives -1 and fails, with the step as message.
			at = text.IndexOf(step, at);
			Assert.True(at >= 0, step);
		}
	}
}
