/// <summary>
/// Base for tasks that report progress as a fraction and count as complete once progress reaches 1.
/// </summary>
public abstract class GameTask {

	public bool complete { get { return progress >= 1.0f; } }

	public abstract float progress { get; }

	protected GameTask () {	}

}
