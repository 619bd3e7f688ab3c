/// <summary>
/// Mission progress: Lock is -1, Zero and UNLOCKED are both 0, and the star states run from one to
/// three.
/// </summary>
public enum MissionState
{
	Lock = -1,
	Zero = 0,
	UNLOCKED = 0,
	OneStar = 1,
	TwoStar = 2,
	ThreeStar = 3
}
