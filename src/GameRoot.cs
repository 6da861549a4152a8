/*
 * Owns the game's scene anchor and a storage object, and maps camera and touch positions into this
 * object's local space. BuildGameRoot must run after GameMaster.Create3DCamera, since it places
 * storage relative to MenuCamera; InitInstance then publishes Instance.
 */
using UnityEngine;

public class GameRoot : MonoBehaviour
{
    public static GameRoot Instance;
    public static float ROOT_SCALE = 0.6f;

    private GameObject rootPlacement;
    private GameObject visualStorage;

    public GameRoot BuildGameRoot() {
        rootPlacement = new GameObject();
        rootPlacement.name = "GameAnchor";
        rootPlacement.transform.parent = null;
        // Children get the anchor's 0.6 scale and 1.25 upward offset, while this object sits at
        // unit scale and zero local position under it.
        rootPlacement.transform.localScale = ROOT_SCALE * Vector3.one;
        rootPlacement.transform.localPosition = new Vector3(0, 1.25f, 0);
        transform.parent = rootPlacement.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;

        visualStorage = new GameObject("VisualStorage");
        visualStorage.transform.position = GameMaster.Instance.MenuCamera.transform.position + new Vector3(700, 700, 700);

        return this;
    }

    public void InitInstance() {
        Instance = this;
    }

    /// <summary>
    /// Parked objects move under VisualStorage, which sits 700 units along each axis from the menu
    /// camera, at zero offset and unit scale.
    /// </summary>
    public void PlaceAtStorage(GameObject go) {
        go.transform.SetParent(visualStorage.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    public void SetRootPositionAndRotation(Vector3 position, Quaternion rotation) {
        // The position is read in the menu camera's local frame, so (0, 0, 40) puts the anchor 40
        // units along the camera's local z at unit camera scale; the rotation is world-space.
        rootPlacement.transform.position = GameMaster.Instance.MenuCamera.transform.TransformPoint(position);
        rootPlacement.transform.rotation = rotation;
    }

    public Vector3 GetLocalTop() {
        // forwardLength is this object's depth along the game camera's view axis; the viewport's
        // top-center at that depth is converted to local space, giving the view's top edge in the
        // plane through this object. GetLocalBottom and GetMouseLocalPos repeat this with the
        // bottom-center and the touch point.
        Vector3 rootOffset = this.transform.position - GameMaster.Instance.GameCamera.transform.position;
        float forwardLength = Vector3.Dot(rootOffset, GameMaster.Instance.GameCamera.transform.forward.normalized);

        Vector3 pos = GameMaster.Instance.GameCamera.ViewportToWorldPoint(
            new Vector3(0.5f, 1.0f, forwardLength));
        return this.transform.InverseTransformPoint(pos);
    }

    public Vector3 GetLocalBottom() {
        Vector3 rootOffset = this.transform.position - GameMaster.Instance.GameCamera.transform.position;
        float forwardLength = Vector3.Dot(rootOffset, GameMaster.Instance.GameCamera.transform.forward.normalized);

        Vector3 pos = GameMaster.Instance.GameCamera.ViewportToWorldPoint(
            new Vector3(0.5f, 0.0f, forwardLength));
        return this.transform.InverseTransformPoint(pos);
    }

    public Vector3 GetMouseLocalPos() {
        Vector3 rootOffset = this.transform.position - GameMaster.Instance.GameCamera.transform.position;
        float forwardLength = Vector3.Dot(rootOffset, GameMaster.Instance.GameCamera.transform.forward.normalized);

        Vector3 pos = GameMaster.Instance.GameCamera.ScreenToWorldPoint(
            new Vector3(InputState.touchPos.x, InputState.touchPos.y, forwardLength));
        return this.transform.InverseTransformPoint(pos);
    }
}
