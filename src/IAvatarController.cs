/*
 * Contract for driving an avatar's model and animations. Callers switch the model and view, set
 * pose inputs such as walking speed and head and arm angles, and start or query named animations.
 * Several animations pair a Start call with an Is...Playing query, so a caller can check whether
 * one is still running.
 */
using UnityEngine;

public interface IAvatarController
{
	void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale);

	bool IsAnimationAttackPlaying();

	void StartAnimationAttack();

	bool IsAnimationUsePlaying();

	void StartAnimationUse();

	bool IsAnimationSpecialAttackPlaying();

	void StartAnimationSpecialAttack();

	bool IsAnimationSpecialAttack2Playing();

	void StartAnimationSpecialAttack2();

	bool IsAnimationRagingPlaying();

	void StartAnimationRaging();

	Texture2D GetTexture();

	void SetAlive();

	void SetWalkingSpeed(float _f);

	void SetHeadAngles(float _nick, float _yaw);

	void SetArmsAngles(float _rightArmAngle, float _leftArmAngle);

	void SetAiming(bool _bEnable);

	void SetCrouching(bool _bEnable);

	void SetVisible(bool _b);

	void SetRagdollEnabled(bool _b);

	void StartAnimationReloading();

	void StartAnimationJumping();

	void StartAnimationFiring();

	/// <summary>
	/// Hit and death calls take the body part, a movement state and a random value that the caller
	/// supplies.
	/// </summary>
	void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, int _movementState, float random);

	bool IsAnimationHitRunning();

	void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random);

	void SetInRightHand(Transform _transform);

	Transform GetActiveTransform();

	Transform GetRightHandTransform();

	Transform GetFirstPersonCameraTransform();

	void SetLookPosition(Vector3 _pos);
}
