// Stand-in for the Partytrack ad-tracking SDK: it accepts the start call and does nothing.
public static class Partytrack {
	public static void start(int appId, string appKey) {}
}
