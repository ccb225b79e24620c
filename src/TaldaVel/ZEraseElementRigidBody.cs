/*
 * Gives a board element a springy push offset. AddForce adds velocity, capped at the configured
 * maximum speed. FixedUpdate then pulls the offset back to zero with a spring and slows it with
 * friction. LateUpdate copies the offset onto content's local position. Once both offset and speed
 * are small, Reset snaps everything back to zero.
 */
using UnityEngine;

namespace TaldaVel {
public class ZEraseElementRigidBody : MonoBehaviour {

    public Transform content;

    int ELA_RATIO;
    int FRC_RATIO;
    int MAX_SPEED;

    Vector2 _speed;
    Vector2 _offset;
    float _mass = 1f;
    bool _isMoving;
    bool _offsetDirty;

    void Awake() {
        ELA_RATIO = ZEraseConfig.segConfig.PUSH_ELA_RATIO;
        FRC_RATIO = ZEraseConfig.segConfig.PUSH_FRC_RATIO;
        MAX_SPEED = ZEraseConfig.segConfig.PUSH_MAX_SPEED;
    }

    /// <summary>
    /// Delays of 0.001 seconds or less apply the force at once.
    /// </summary>
    public void AddForce(Vector2 force, float delay=0.0f)
    {
        if(delay>0.001f)
        {
            this.Delay(delay, () =>
            {
                AddDorce(force);
            });
        }
        else
        {
            AddDorce(force);
        }
    }

    void AddDorce(Vector2 force) {
        _speed += force / _mass;
        if (_speed.magnitude > MAX_SPEED) {
            _speed = _speed.normalized * MAX_SPEED;
        }

        _isMoving = true;
    }

    void LateUpdate() {
        // The offset is computed in FixedUpdate and written here at most once per frame, gated by
        // the dirty flag.
        if (_offsetDirty) {
            content.localPosition = _offset;
            _offsetDirty = false;
        }
    }

    void FixedUpdate() {
        if (!_isMoving) return;

        // Motion stops when the offset is at most about 6.3 (sqrt 40) and the speed is at most
        // about 14.1 (sqrt 200).
        if (_offset.sqrMagnitude <= 40f && _speed.sqrMagnitude <= 200f) {
            Reset();
            return;
        }

        Vector2 elasticity_force = _offset * -1f / _mass * ELA_RATIO;
        Vector2 friction_force = _speed.normalized * -1f / _mass * FRC_RATIO;
        // Forces are applied only when spring and friction point the same way or friction is
        // weaker. Otherwise speed is left as it is for this step. For example, with offset (10,0)
        // and zero speed, friction is zero, so the spring alone pulls the element back.
        if (Vector2.Dot(elasticity_force, friction_force) > 0f || friction_force.sqrMagnitude < elasticity_force.sqrMagnitude) {
            elasticity_force += friction_force;

            _speed += elasticity_force * Time.fixedDeltaTime;
        }

        _offset += _speed * Time.fixedDeltaTime;
        _offsetDirty = true;
    }

    public void Reset() {
        _offset = _speed = Vector2.zero;
        _offsetDirty = false;
        _isMoving = false;
        content.localPosition = _offset;
    }
}
}
