/// <summary>
/// FSM state.
/// </summary>
public abstract class FSMState
{
    /// <summary>
    /// FSM associated with this state.
    /// </summary>
    public FSM Fsm;

    /// <summary>
    /// Called when state is started.
    /// </summary>
    public virtual void Enter()
    {
    }

    /// <summary>
    /// Called when state is stopped.
    /// </summary>
    public virtual void Exit()
    {
    }

    /// <summary>
    /// Called every frame.
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// Called at fixed time. Used for Physics updates.
    /// </summary>
    public virtual void FixedUpdate()
    {
    }

    /// <summary>
    /// Called every frame after all Updates have executed.
    /// </summary>
    public virtual void LateUpdate()
    {
    }
}
