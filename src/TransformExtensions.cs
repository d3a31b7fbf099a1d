using UnityEngine;

/// <summary>
/// Transform拡張
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// 指定方向をtryget方向に向けます。
    /// 拡張メソッド。
    /// </summary>
    /// <param name="self">自分自身のTransform</param>
    /// <param name="target">ターゲットオブジェクト</param>
    /// <param name="forward">自分自身が対象の方を向く際にターゲットの方向を向く軸の方向を指定する。</param>
    public static void LookAt2D(this Transform self, Transform target, Vector2 forward)
    {
        // Only the target position is used, so the rotation is about the Z axis alone.
        LookAt2D(self, target.position, forward);
    }

    /// <summary>
    /// 指定方向をtryget方向に向けます。
    /// 拡張メソッド。
    /// </summary>
    /// <param name="self">自分自身のTransform</param>
    /// <param name="target">ターゲットの座標</param>
    /// <param name="forward">自分自身が対象の方を向く際にターゲットの方向を向く軸の方向を指定する。</param>
    public static void LookAt2D(this Transform self, Vector3 target, Vector2 forward)
    {
        // forward names which local axis should point at the target.
        float diffPoint = GetForwardDiffPoint(forward);
        Vector3 diff = target - self.position;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg; // ArcTangent。アーク・タンジェント
        // A target straight above gives atan2 = 90. With forward = up, that is 90 - 90 = 0, so the
        // sprite's up axis faces the target.
        self.rotation = Quaternion.AngleAxis(angle - diffPoint, Vector3.forward);
    }

    /// <summary>
    /// 指定方向の方向から見るとどれくらいズレてるかを角度で返す。
    /// </summary>
    private static float GetForwardDiffPoint(Vector2 forward)
    {
        // 真上を向いていた場合
        if (Equals(forward, Vector2.up))
        {
            // Exact equality is used: a vector that is only nearly (0,1) falls through to 0.
            return 90.0f;
        }

        // 真右を向いていた場合
        if (Equals(forward, Vector2.right))
        {
            return 0.0f;
        }

        // Any other forward is treated like right, with no offset.
        return 0f;
    }
}
