
// clear_type sent with a stage/raid end: 1 victory, 2 defeat, 3 left the stage.
public enum eClearType
{
	Victory = 1,
	Defeated = 2,
	UserEndGame = 3,
}
