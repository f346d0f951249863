/// <summary>
/// Sets Instance before base Awake, which marks its abilities as the player's.
/// </summary>
public class Player : Animal
{
	public static Player Instance;

	protected override void Awake()
	{
		Instance = this;
		base.Awake();
	}
}
