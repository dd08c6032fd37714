using UnityEngine;

/// <summary>
/// The model of an entity: under the entity's Graphics/Model stands the entity class's mesh, with the
/// avatar controller that the class names animating it. The entity's object follows the entity; on
/// death the avatar plays the death.
/// </summary>
public class EModelBase : MonoBehaviour
{
	public bool IsFPV;

	public virtual void Init(World _world, EntityClass _ec)
	{
		this.entity = this.GetComponent<Entity2>();
		this.ec = _ec;
		Transform graphics = new GameObject("Graphics").transform;
		graphics.parent = this.transform;
		this.modelTransform = new GameObject("Model").transform;
		this.modelTransform.parent = graphics;
		if (_ec.mesh != null)
		{
			GameObject model = (GameObject)Object.Instantiate(Resources.Load("Entities/" + _ec.mesh, typeof(GameObject)));
			model.name = _ec.mesh;
			model.transform.parent = this.modelTransform;
		}
		if (_ec.avatarControllerType != null)
		{
			this.avatarController = (IAvatarController)this.gameObject.AddComponent(_ec.avatarControllerType);
		}
	}

	// The model stands where its entity is; a model whose ragdoll takes the body leaves it there.
	protected virtual void updateModelOffset()
	{
	}

	public virtual void SwitchModelAndView(bool _bFPV, bool _bMale)
	{
		this.IsFPV = _bFPV;
		if (this.avatarController != null)
		{
			this.avatarController.SwitchModelAndView(this.modelTransform.GetChild(0).name, _bFPV, _bMale);
		}
	}

	public virtual Transform GetHitTransform(DamageSource _damageSource)
	{
		return this.transform;
	}

	public virtual Transform GetHeadTransform()
	{
		return this.transform;
	}

	public virtual void SetSkinTexture(string _textureName)
	{
	}

	protected virtual void FixedUpdate()
	{
		if (this.entity != null)
		{
			this.transform.position = this.entity.position;
			this.transform.localRotation = Quaternion.Euler(0f, this.entity.rotation.y, 0f);
			this.updateModelOffset();
		}
	}

	public virtual void OnDeath(DamageResponse _dmResponse, ChunkCluster _cc)
	{
		if (this.avatarController != null)
		{
			this.avatarController.StartDeathAnimation(_dmResponse.HitBodyPart, this.entity.MovementState, Random.value);
		}
	}

	public IAvatarController avatarController;

	protected Transform modelTransform;

	protected EntityClass ec;

	protected Entity2 entity;
}
