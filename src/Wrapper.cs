public static class Wrapper
{
	// Called after ClearLevel, to free what the cleared level held.
	public static void cleanup()
	{
		System.GC.Collect();
	}
}
