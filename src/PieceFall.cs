using UnityEngine;

/// <summary>
/// One cell of a piece, hidden until the piece breaks; then it is thrown out from the piece's
/// centre and falls.
/// </summary>
public class PieceFall : MonoBehaviour
{
   public static float GRAVITY = 15f;
   public static float THROW_SPEED = 3f;

   private Vector3 velocity;

   void Awake()
   {
      gameObject.SetActive(false);
   }

   public void InitFall()
   {
      gameObject.SetActive(true);
      // Away from the piece's centre and a little upward, in world space.
      velocity = THROW_SPEED * (transform.position - transform.parent.position) + new Vector3(0, THROW_SPEED, 0);
   }

   public void UpdateFall(float dt)
   {
      velocity.y -= GRAVITY * dt;
      transform.position += velocity * dt;
   }
}
