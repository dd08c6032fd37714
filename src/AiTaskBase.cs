using UnityEngine;

/// <summary>
/// An AI task under the method names its task classes use: Init, CanExecute,
/// Continue, Start, Update and Reset are the task's set-owner, can-start, can-continue, start, tick and
/// stop. The task manager runs it as the EntityAiTask it is. The entity class's first parameter of the
/// task goes to SetParameter, SetRange and SetActionType (each task takes the one it has), the second to
/// SetAttackPeriodMax.
/// </summary>
public abstract class AiTaskBase : EntityAiTask
{
	public virtual void Init(EntityAlive _theEntity)
	{
		base.SetOwner(_theEntity);
	}

	public abstract bool CanExecute();

	public virtual bool Continue()
	{
		return this.CanExecute();
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Reset()
	{
	}

	public virtual void SetParameter(string _par1)
	{
	}

	public virtual void SetRange(string _iRange)
	{
	}

	public virtual void SetActionType(string _itemActionType)
	{
	}

	public virtual void SetAttackPeriodMax(string _attackPeriodMax)
	{
	}

	public virtual bool CanContinueWithPath(Legacy.PathEntity _path)
	{
		return false;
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
		this.SetRange(_par1);
		this.SetActionType(_par1);
	}

	public override void OnSecondParameterReceived(string _par2)
	{
		this.SetAttackPeriodMax(_par2);
	}
}
