namespace CylaTia
{
	// The state of the licence; 0 stands for "not yet validated", so no member is 0.
	public enum Status
	{
		Okay = 1,
		NotActivated,
		NotCurrent,
		InvalidActivationKey,
		UserCanceled,
		NoEsellerLibrary,
		NoSerialNumber
	}
}
