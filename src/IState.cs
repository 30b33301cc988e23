/// <summary>
/// State contract: a validity check, activation, deactivation and a Run step.
/// </summary>
public interface IState {
	bool isActive { get; }
	bool IsValid();
	void Activate();
	void Deactivate();
	void Run();
}
