/*
 * Holds one piece built from a PiecePattern and animates it each frame. One of three constructors
 * picks plain gem, single-colour or per-tile prefab visuals, and all of them share ConfigurePiece,
 * which creates the rotation child object and the targeter, painter and builder helpers. Calls
 * such as Pressed, Released, Rotate, ReturnToOrigin and Break mostly set flags and targets.
 * MyUpdate then animates these through the selection-ring fade, the stepped turn toward
 * targetRotation, the press lift, the return home and the break fall. HomePosition, set by
 * InitPositionAndShow or ChangeInitPosition, is the point every return and closeness test is
 * measured from.
 */
using UnityEngine;
using System.Collections.Generic;

public class InlayPiece : InlayMesh
{
   /// <summary>
   /// Shared by all pieces and cleared at the end of every MyUpdate, so several Rotate calls on any
   /// pieces between two updates play the rotation sound only once.
   /// </summary>
   static bool rotationSoundPlayed;

   public InlayPiece(PiecePattern piecePattern, float scale, Vector3 rotation, Mode mode)
   {
      ConfigurePiece(piecePattern, scale, rotation);
      
      this.PrepareTiles("gem");

      this.Builder.BuildGemMesh(mode);
   }

   public InlayPiece(PiecePattern piecePattern, float scale, Vector3 rotation, int colorId)
   {
      ConfigurePiece(piecePattern, scale, rotation);

      this.PrepareTiles(colorId.ToString());
      this.ColorId = colorId;

      this.Builder.BuildGemColorMesh(colorId);
   }

   public InlayPiece(PiecePattern piecePattern, string[] tiles, Dictionary<string, string> tilePrefabs, float scale, Vector3 rotation)
   {
      ConfigurePiece(piecePattern, scale, rotation);

      // Tiles must be set before BuildTiles reads it, and it must hold an entry for every tile
      // number, since numbers index it from 1.
      this.Tiles = tiles;
      this.Builder.BuildTiles(tilePrefabs);
   }

   /// <summary>
   /// The order matters here. Pattern must be set before the PieceBuilder constructor reads it, and
   /// RootScale before BuildStandardAdditions divides by it. RotationBase and Painter must exist
   /// before the builder parents meshes under the first and hands fall pieces to the second.
   /// </summary>
   void ConfigurePiece(PiecePattern pattern, float scale, Vector3 rotation)
   {
      this.Pattern = pattern;

      this.RootObject.name = "Piece_" + GameMaster.UniqueId;
      this.RootScale = scale;

      this.RotationBase = ToolkitUtils.CreateGameObject("RotationRoot", this.RootObject.transform);
      this.RootRotation = rotation;

      this.Targeter = new PieceTargeter(this);
      this.Painter = new PiecePainter(this);
      this.Builder = new PieceBuilder(this);

      this.Builder.BuildPiecesFall();
      this.Builder.BuildStandardAdditions();
   }

   void PrepareTiles(string tile)
   {
      string[] tiles = new string[Pattern.TileCount];

      for (int i = 0; i < tiles.Length; i++)
         tiles[i] = tile;

      Tiles = tiles;
   }

   public PiecePattern Pattern { get; set; }
   public PieceBuilder Builder { get; set; }
   public PieceTargeter Targeter { get; set; }
   public PiecePainter Painter { get; set; }
   public int ColorId { get; set; }
   public string[] Tiles { get; set; }
   public int RotationId { get; set; }
   public float RotationAngle { get; set; }
   public bool Broken { get; set; }
   public bool Storing { get; set; }
   public Vector3 HomePosition { get; set; }
   public GameObject RotationBase { get; set; }
   public GameObject MeshBase { get; set; }
   public SphereCollider PieceCollider { get; set; }
   public SpriteRenderer CircleSprite { get; set; }
   public InlayShape PlacementShape { get; set; }
   public List<InlayCoordPoint> PlacementCoords { get; set; }

   public Vector3 FirstCenterOffset { get { return Pattern.firstCellOffset[RotationId]; } }

   public int[,] CurrentRotationTable { get { return Pattern.GetRotationTable(RotationId); } }
   public int[,] CurrentTileTable { get { return Pattern.GetTileTable(RotationId); } }

   /// <summary>
   /// When the piece is not already pressing, this lifts it fully at once (pressOffset 1) and hides
   /// the ring. The position is the value plus pressOffset times the shared widget offset, moved 5
   /// units toward negative Z.
   /// </summary>
   public Vector3 PressingLocalPosition
   {
      set
      {
         if (!pressing)
         {
            this.pressing = true;
            this.pressOffset = 1.0f;
            this.selectionRing = false;
         }

         RootObject.transform.localPosition = value + (pressOffset * WidgetOffsetter.currentOffset + Vector3.forward * -5);
      }
   }

   public Vector3 PlacementPosition
   {
      set
      {
         RootObject.transform.localPosition = value;
      }
   }

   public const float RADIUS = 1.5f;

   private bool moveAndReturn = false;
   private bool hideAndReturn = false;
   private float returnIv;
   private Vector3 moveStart;

   private bool pressing = false;
   private float pressingDelay = 0;

   private float MIN_STORING_IV = 0.2f;
   private float SPEED_SELECTION_CHANGE = 5.0f;

   private float SPEED_OFFSET_CHANGE = 10.0f;
   private float PRESS_OFFSET_DELAY = 0.01f;

   private float pressOffset = 0;
   private float fallTime = 0;

   private bool selectionRing = false;
   private float selectionIv = 0;

   private float targetRotation;

   public override void MyUpdate(float dt)
   {
      base.MyUpdate(dt);

      this.UpdateSelectionRing(dt);
      this.UpdateRotation(dt);
      this.UpdateOffset(dt);
      this.UpdateReturn(dt);
      this.UpdateBreak(dt);

      rotationSoundPlayed = false;
   }

   public void InitRotation()
   {
      // The start angle is a whole step, e.g. 6 rotations and id 2 give 120 degrees. Setting
      // targetRotation equal to it means UpdateRotation does not animate it.
      GemGeometry geometry = GemGeometry.GetGeometry(Pattern.ShapeType);
      RotationId = Random.Range(0, geometry.maxRotations);
      RotationAngle = RotationId * 360.0f / geometry.maxRotations;
      targetRotation = RotationAngle;

      RotationBase.transform.localRotation = Quaternion.Euler(0, 0, -RotationAngle);
   }

   public void InitPositionAndShow(Vector3 pos)
   {
      this.SetMeshActive(true);
      RootObject.transform.localPosition = pos + new Vector3(0, 0, -0.5f);
      this.HomePosition = RootObject.transform.localPosition;
   }

   public void ChangeInitPosition(Vector3 pos)
   {
      RootObject.transform.localPosition = pos + new Vector3(0, 0, -0.5f);
      this.HomePosition = RootObject.transform.localPosition;
   }

   public void Pressed()
   {
      // Resetting the delay restarts the wait UpdateOffset keeps before lifting, and clearing
      // moveAndReturn stops a slide in progress.
      pressingDelay = 0;
      this.pressing = true;
      this.moveAndReturn = false;
      this.selectionRing = false;
   }

   public void Released()
   {
      this.pressing = false;
      this.selectionRing = true;
   }

   public void ResetOffset()
   {
      this.pressOffset = 0;
   }

   public void ClearSelection()
   {
      selectionRing = false;
      this.ResetOffset();
   }

   public string GetTile(int py, int px)
   {
      // The table holds 1-based tile numbers for the current rotation and 0 for empty cells, so
      // the cell must be occupied; e.g. number 3 reads Tiles[2].
      int tile = CurrentTileTable[py, px];

      return Tiles[tile - 1];
   }

   public void Rotate()
   {
      RotationId = Pattern.RotatePiece(RotationId);

      // If a previous turn is still animating, the angle jumps to its end first, so quick repeated
      // calls each add one full step from a settled angle.
      if (RotationAngle != targetRotation)
      {
         RotationAngle = targetRotation;
      }

      // One step is 360 divided by the rotation count, e.g. 60 degrees for 6 rotations. So from
      // 300 the target is 360, which UpdateRotation wraps to 0.
      targetRotation = RotationAngle + 360.0f / GemGeometry.GetGeometry(Pattern.ShapeType).maxRotations;

      // rotation sound
      if(!rotationSoundPlayed)
      {
         Sounds.PlaySound(Sound.PIECE_ROTATION);
         rotationSoundPlayed = true;
      }
   }

   /// <summary>
   /// The collider is off from here on, and UpdateBreak plays the fall for 5 seconds before turning
   /// the mesh off.
   /// </summary>
   public void Break()
   {
      this.MeshBase.SetActive(false);
      this.Painter.ShowPiecesFall();
      this.Broken = true;

      this.fallTime = 0;

      PieceCollider.enabled = false;

      Sounds.PlaySound(Sound.PIECE_BREAK);
   }

   public void Recolorize(int colorId)
   {
      this.PrepareTiles(colorId.ToString());
      this.ColorId = colorId;

      this.Painter.PieceMaterial = GemMaterial.Instance.GetGemColorMaterial(colorId);
   }

   private void UpdateBreak(float dt)
   {
      if (Broken)
      {
         fallTime += dt;
         if (fallTime > 5) SetMeshActive(false);
         else Painter.UpdatePieceFall(dt);
      }
   }

   /// <summary>
   /// Both return modes advance returnIv at 5 per second (SPEED_OFFSET_CHANGE times 0.5).
   /// </summary>
   private void UpdateReturn(float dt)
   {
      if (hideAndReturn)
      {
         // In the hide phase, returnIv going from 0 to 1 shrinks TmpScale toward 0 over 0.2 s. The
         // piece then jumps home while unseen and its collider is turned back on.
         if (returnIv < 1)
         {
            returnIv += SPEED_OFFSET_CHANGE * 0.5f * dt;
            if (returnIv >= 1)
            {
               TmpScale = 0.00001f;
               RootObject.transform.localPosition = this.HomePosition;
               PieceCollider.enabled = true;
               this.returnIv = 1;
            }
            else TmpScale = 1 - returnIv;
         }
         else
         {
            // In the show phase, returnIv going from 1 to 2 regrows TmpScale to 1 over another 0.2
            // s, and then the hide-and-return ends.
            returnIv += SPEED_OFFSET_CHANGE * 0.5f * dt;

            if (returnIv >= 2)
            {
               returnIv = 2;
               hideAndReturn = false;
            }

            TmpScale = returnIv - 1;
         }
      }
      else if (moveAndReturn)
      {
         // The slide lerps from moveStart to HomePosition over 0.2 s. Clamping returnIv to 1 makes
         // the last Lerp land exactly on HomePosition.
         if (returnIv < 1)
         {
            returnIv += SPEED_OFFSET_CHANGE * 0.5f * dt;
            if (returnIv >= 1)
            {
               RootObject.transform.localPosition = this.HomePosition;
               this.returnIv = 1;
               moveAndReturn = false;
            }

            RootObject.transform.localPosition = Vector3.Lerp(moveStart, HomePosition, returnIv);
         }
      }
   }

   private void UpdateOffset(float dt)
   {
      if (pressing)
      {
         // On the frame the delay is crossed, dt is cut to the overshoot, so only time past the
         // delay moves the offset. For example, 0.004 plus dt 0.016 gives 0.020, an effective dt
         // of 0.010, and a rise of 0.1.
         if (pressingDelay < this.PRESS_OFFSET_DELAY)
         {
            pressingDelay += dt;
            if (pressingDelay > PRESS_OFFSET_DELAY)
            {
               dt = pressingDelay - PRESS_OFFSET_DELAY;
            }
         }

         if (pressingDelay >= PRESS_OFFSET_DELAY)
         {
            // While Storing, the offset sinks to MIN_STORING_IV at 10 per second; otherwise it
            // rises to 1, taking 0.1 s from 0.
            if (Storing)
            {
               if (this.pressOffset > MIN_STORING_IV)
               {
                  this.pressOffset -= SPEED_OFFSET_CHANGE * dt;
                  if (this.pressOffset < MIN_STORING_IV) this.pressOffset = MIN_STORING_IV;
               }
            }
            else if (this.pressOffset < 1)
            {
               this.pressOffset += SPEED_OFFSET_CHANGE * dt;

               if (this.pressOffset >= 1)
               {
                  this.pressOffset = 1;
               }
            }
         }
      }
   }

   private void UpdateRotation(float dt)
   {
      // Rotating the whole piece to desired position
      if (RotationAngle != targetRotation)
      {
         RotationAngle += 700 * dt;

         if (RotationAngle >= targetRotation)
         {
            RotationAngle = targetRotation;
            // The turn runs at 700 degrees per second. Wrapping on arrival keeps angles below 360,
            // e.g. 360 becomes 0, and matching targetRotation stops the turn.
            RotationAngle %= 360;
            targetRotation = RotationAngle;
         }

         RotationBase.transform.localRotation = Quaternion.Euler(0, 0, -RotationAngle);
      }
   }

   /// <summary>
   /// The ring's alpha fades at 5 per second, so a full fade takes 0.2 s. The sprite is switched on
   /// while fading in and off only once alpha reaches 0.
   /// </summary>
   private void UpdateSelectionRing(float dt)
   {
      if (selectionRing)
      {
         if (selectionIv < 1)
         {
            this.selectionIv += SPEED_SELECTION_CHANGE * dt;
            
            if (this.selectionIv >= 1)
            {
               this.selectionIv = 1;
            }

            CircleSprite.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, this.selectionIv);
            CircleSprite.gameObject.SetActive(true);
         }
      }
      else
      {
         if (this.selectionIv > 0)
         {
            this.selectionIv -= SPEED_SELECTION_CHANGE * dt;
            
            if (this.selectionIv <= 0)
            {
               CircleSprite.gameObject.SetActive(false);
            }

            CircleSprite.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, this.selectionIv);
         }
      }
   }

   public bool IsCloseToOrigin()
   {
      Vector3 offset = RootObject.transform.localPosition - this.HomePosition;
      offset.z = 0;

      return Mathf.Abs(offset.y) < (RADIUS + 0.45f) && Mathf.Abs(offset.x) < (RADIUS + 0.45f);
   }

   /// <summary>
   /// Only the vertical offset is checked, so a piece far to the side but level with home still
   /// counts as close.
   /// </summary>
   public bool IsCloseToBase()
   {
      Vector3 offset = RootObject.transform.localPosition - this.HomePosition;
      offset.z = 0;

      return Mathf.Abs(offset.y) < (RADIUS + 0.45f);
   }

   public bool MoveToOriginIfClose()
   {
      if (IsCloseToBase())
      {
         moveAndReturn = true;
         moveStart = RootObject.transform.localPosition;
         returnIv = 0;
         this.ResetOffset();
         return true;
      }

      return false;
   }

   /// <summary>
   /// The selection is always cleared. Nothing else happens if a return is running or the piece is
   /// already home; otherwise it slides back if close, or hides, jumps and reappears with its
   /// collider off until it lands.
   /// </summary>
   public void ReturnToOrigin()
   {
      this.ClearSelection();

      if (!IsReturning() && RootObject.transform.localPosition != HomePosition)
      {
         if (!MoveToOriginIfClose())
         {
            hideAndReturn = true;
            PieceCollider.enabled = false;
            returnIv = 0;
         }
      }
   }

   public bool IsReturning() { return hideAndReturn || moveAndReturn; }
}
