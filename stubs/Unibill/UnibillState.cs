// Stand-in for Unibill's UnibillState (the billing plug-in is not on this machine).
public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	ERROR,
}
