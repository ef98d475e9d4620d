public static class MenusScene
{
	public static void Build()
	{
	}
}
