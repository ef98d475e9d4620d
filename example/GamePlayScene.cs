public static class GamePlayScene
{
	public static void Build()
	{
	}
}
