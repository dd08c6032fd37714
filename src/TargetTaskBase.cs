/// <summary>
/// A target task (TargetTask: maxXZDistance, check) under the method names of AiTaskBase: Init, CanExecute, Continue, Start, Update and Reset are set-owner, can-start, can-continue,
/// start, tick and stop, whose base forms keep TargetTask's.
/// </summary>
public abstract class TargetTaskBase : TargetTask
{
	public TargetTaskBase(float _maxXZDistance, bool _aggroOnSee) : base(_maxXZDistance, _aggroOnSee)
	{
	}

	public TargetTaskBase(float _maxXZDistance, bool _aggroOnSee, bool _pathfindingCheck) : base(_maxXZDistance, _aggroOnSee, _pathfindingCheck)
	{
	}

	public virtual void Init(EntityAlive _theEntity)
	{
		base.SetOwner(_theEntity);
	}

	public abstract bool CanExecute();

	public virtual bool Continue()
	{
		return base.CanContinue();
	}

	public virtual void Start()
	{
		base.OnStart();
	}

	public virtual void Update()
	{
	}

	public virtual void Reset()
	{
		base.OnStop();
	}

	public virtual void SetParameter(string _par1)
	{
	}

	public override void SetOwner(EntityAlive _theEntity)
	{
		this.Init(_theEntity);
	}

	public override bool CanStart()
	{
		return this.CanExecute();
	}

	public override bool CanContinue()
	{
		return this.Continue();
	}

	public override void OnStart()
	{
		this.Start();
	}

	public override void OnPause()
	{
		this.Update();
	}

	public override void OnStop()
	{
		this.Reset();
	}

	public override void OnParameterReceived(string _par1)
	{
		this.SetParameter(_par1);
	}
}
