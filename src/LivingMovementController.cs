/*
 * Advances an entity's motion for one step, picking one case. Dead bodies fall under gravity with
 * drag. Water and lava take weak input and then damp motion by 0.8 or 0.5. Otherwise input and
 * friction follow the block underfoot. Attached entities are not moved.
 */
using UnityEngine;

public class LivingMovementController : Zombie
{
    public override void Move(float _mStrafe, float _mForward)
    {
        if (AttachedToEntity != null) return;
        if (IsDead())
        {
            moveEntity(motion);
            motion.y -= 0.08f;
            motion.y *= 0.98f;
            motion.x *= 0.91f;
            motion.z *= 0.91f;
        }
        else if (IsInWater())
        {
            MoveFree(_mStrafe, _mForward, 0.02f);
            moveEntity(motion);
            motion *= 0.8f;
        }
        else if (IsInLava())
        {
            MoveFree(_mStrafe, _mForward, 0.02f);
            moveEntity(motion);
            motion *= 0.5f;
        }
        else
        {
            // On ground, friction comes from the slipperiness of the block below the feet, and
            // block type 0 keeps the default 0.55; in the air it is 0.91.
            float num = 0.91f;
            if (onGround)
            {
                num = 0.55f;
                int prop = world.GetBlock(GameUtils.FloorToInt(position.x), GameUtils.FloorToInt(boundingBox.min.y) - 1, GameUtils.FloorToInt(position.z)).type;
                if (prop > 0)
                {
                    num = Block.BlocksById[prop].Material.SlipperyFactor * 0.546f;
                }
            }
            // Input strength is 0.163/f³, so f 0.546 gives about 1.0, scaled by 0.10 on ground.
            float num2 = 0.163f / (num * num * num);
            MoveFree(_mStrafe, _mForward, onGround ? (0.10f * num2) : 0.02f);
            // Friction is looked up again and applied to motion after the move.
            num = 0.91f;
            if (onGround)
            {
                num = 0.5460001f;
                int prop = world.GetBlock(GameUtils.FloorToInt(position.x), GameUtils.FloorToInt(boundingBox.min.y) - 1, GameUtils.FloorToInt(position.z)).type;
                if (prop > 0)
                {
                    num = Block.BlocksById[prop].Material.SlipperyFactor * 0.546f;
                }
            }
            moveEntity(motion);
            motion *= num;
        }
    }
}
