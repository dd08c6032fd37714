/*
 * Runs multi-buffs on entities spawned in the shared world and checks their effect on health as
 * frames pass. Spawn registers a class id of its own as EntityAlive and builds the entity through
 * the factory at height 100; each test removes it with Despawn in finally. HealthModifier and
 * TimedClass build buff classes in code: health modifiers repeating at 0.1, and classes whose
 * duration is set by hand.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class BuffTests
{
	private GameFixture game;

	public BuffTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// An entity of a class of its own, spawned in the running world as the AI director spawns.
	/// </summary>
	private EntityAlive Spawn(int _classId)
	{
		// Writing the class into EntityClass.list under the id lets the factory build it; each
		// test passes its own id, so their classes stay apart.
		EntityClass.list[_classId] = new EntityClass { entityClassName = "buffTest" + _classId, classname = typeof(EntityAlive) };
		EntityAlive entity = (EntityAlive)EntityFactory.CreateEntity(_classId, new Vector3(0f, 100f, 0f), Vector3.zero);
		this.game.World.SpawnEntityInWorld(entity, true);
		return entity;
	}

	private void Despawn(EntityAlive _entity)
	{
		this.game.World.RemoveEntity(_entity.entityId);
		UnityEngine.Object.Destroy(_entity.gameObject);
	}

	private static MultiBuffClass.Modifier HealthModifier(EnumMultiBuffModifierType _type, float _value, EnumBuffCategoryFlags _categories)
	{
		return new MultiBuffClass.Modifier { TargetStat = EnumMultiBuffModifier.Health, TypeOfModifier = _type, ModifierValue = _value, ModifierFrequency = 0.1f, CategoryFlags = _categories };
	}

	private static MultiBuffClass TimedClass(string _id, float _seconds, params MultiBuffClass.Modifier[] _modifiers)
	{
		MultiBuffClass buffClass = MultiBuffClass.NewClass(_id);
		// Manual mode, with FDuration as the buff's length in seconds.
		buffClass.DurationMode = MultiBuffClass.EnumDurationMode.Manual;
		buffClass.FDuration = _seconds;
		buffClass.Modifiers.AddRange(_modifiers);
		return buffClass;
	}

	[Fact]
	public void MultiBuffAppliesItsModifiersToTheEntitysStatsUntilItsTimerRunsOut()
	{
		EntityAlive entity = this.Spawn(9101);
		try
		{
			// Max 50 and ValueOT 25 on a health of 100: max goes to 150 at once and the value
			// climbs there over time.
			MultiBuffClass buffClass = TimedClass("testFortified", 1f, HealthModifier(EnumMultiBuffModifierType.Max, 50f, EnumBuffCategoryFlags.HealthUp), HealthModifier(EnumMultiBuffModifierType.ValueOT, 25f, EnumBuffCategoryFlags.HealthUp));
			Assert.True(MultiBuffClassAction.Execute(Entity2.InvalidEntityId, buffClass, entity, 1f, false));
			MultiBuff buff = Assert.IsType<MultiBuff>(Assert.Single(entity.Stats.Buffs));
			Assert.Same(buffClass, buff.MultiBuffClass);

			this.game.RunFrames(null, () => entity.Stats.Health.Value == 150f);
			Assert.Equal(150f, entity.Stats.Health.Max);
			Assert.Single(entity.Stats.Buffs);

			// On expiry the buff leaves and its modifiers with it: max and value fall back to 100.
			this.game.RunFrames(null, () => entity.Stats.Buffs.Count == 0);
			Assert.Equal(100f, entity.Stats.Health.Max);
			Assert.Equal(100f, entity.Stats.Health.Value);
		}
		finally
		{
			this.Despawn(entity);
		}
	}

	[Fact]
	public void ImmunityActionShieldsItsCategoryUntilItsBuffIsDebuffed()
	{
		EntityAlive entity = this.Spawn(9102);
		try
		{
			MultiBuffClass cure = MultiBuffClass.NewClass("testCure");
			cure.Actions.Add("addimmunity(disease)");
			MultiBuffClass disease = TimedClass("testDisease", 0.3f, HealthModifier(EnumMultiBuffModifierType.ValueOT, -10f, EnumBuffCategoryFlags.Disease));
			MultiBuffClassAction.Execute(Entity2.InvalidEntityId, cure, entity, 1f, false);
			// One frame passes between giving the cure and giving the disease.
			PlayerLoop.RunFrame();
			MultiBuffClassAction.Execute(Entity2.InvalidEntityId, disease, entity, 1f, false);
			// The disease has expired and only the cure remains, yet health is still 100, so the
			// disease took nothing.
			this.game.RunFrames(null, () => entity.Stats.Buffs.Count == 1);
			Assert.Equal(100f, entity.Stats.Health.Value);

			// Debuffing the cure ends the immunity, so the disease now takes health.
			Assert.True(MultiBuffClassAction.Execute(Entity2.InvalidEntityId, cure, entity, 1f, true));
			Assert.Empty(entity.Stats.Buffs);
			MultiBuffClassAction.Execute(Entity2.InvalidEntityId, disease, entity, 1f, false);
			this.game.RunFrames(null, () => entity.Stats.Buffs.Count == 0);
			Assert.True(entity.Stats.Health.Value < 100f);
		}
		finally
		{
			this.Despawn(entity);
		}
	}
}
