/*
 * Lays out the play screen when the scene starts, then grows it one move at a time. Start first
 * reads the button heights into the north and south offsets. It then places the placeable sprites
 * in a grid above the bottom button and fits the scroll view into the space that is left. After
 * that it sizes the scroll content for the maximum number of moves, stretches the two backgrounds
 * over the offset bands and places the first slot bar. Each later positionNewSlots call stacks
 * another slot bar higher in the scroll content, and showNewFeedback draws a grid of coloured
 * markers beside the latest bar. currentMoveSlots holds the transforms that SlotBehaviour accepts
 * taps on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Need scroll rect because of canvasSacling. Scroll rect does't rely on ScrollContent value --> easy acces.
public class PositioningScript : MonoBehaviour {

    public GameObject slot;
    public GameObject placed;
    public GameObject placeable;
    public GameObject feedbackBackground;
    public GameObject feedbackObject;
    public GameObject scrollView;
    public Canvas canvas;
    public SpriteRenderer bottomBackgroundSr;
    public SpriteRenderer topBackgroundSr;
    public Button finishMoveButton;
    public Button backButton;

    /// <summary>
    /// Both offsets are in world units. northOffset ends up as the back button height. southOffset
    /// ends up as the finish button height plus the placeables bar height plus 0.3, so it is only
    /// final after positionPlaceables has run.
    /// </summary>
    private float northOffset = 0.0f; // values represent how much space from up and down they use 
    private float southOffset = 0.0f;

    // following are offsets used INSIDE the scrolling area. We need them in order to inscrease available space
    // both in height and width
    private float southOffsetInsideScrollView;
    /// <summary>
    /// contentHeigth and contentWidth are filled by positionScrollableContent. Slots and feedback
    /// are positioned from the content's centre using them, so they must be set before
    /// positionNewSlots or showNewFeedback runs.
    /// </summary>
    private float contentHeigth;
    private float contentWidth;

    /// <summary>
    /// This is world units per canvas unit, taken from the canvas lossyScale.x. Dividing a world
    /// size by it gives the matching canvas size.
    /// </summary>
    private float canvasScale = 1.0f;
    private float spaceBetweenSlotBars = 5.0f; // used for the area that separates two moves
    private Vector2 feedbackDimensions; // widht and height of one feedback
    
    /// <summary>
    /// positionNewSlots clears and refills this list for each new bar, and showNewFeedback also
    /// appends its marker transforms to it.
    /// </summary>
    private List<Transform> currentMoveSlots; /* used in order to determine if user tried to tap the slot that
                                               * does not belong to the currentMove */

    private List<GameObject> lastFeedbackObjects = new List<GameObject>();

    /// <summary>
    /// Both bars are built once in Start. Later code uses their per-row object counts,
    /// single-object size and total bar height.
    /// </summary>
    private Bar slotBarInfo;
    private Bar placeablesBarInfo;

    private Settings settings;

    public List<Transform> getCurrentMoveSlots(){
        return this.currentMoveSlots;
    }

    public bool slotBelongsToCurrentMove(Transform slot) {
        return this.currentMoveSlots.Contains(slot);
    }


    /// <summary>
    /// The call order matters. The offsets must be complete before the scroll view is fitted, and
    /// the scroll view must have its size before the content height is clamped to it. Content sizes
    /// must exist before the first slots are placed.
    /// </summary>
    private void Start() {

        Sprite[] sprites = DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites;

        // we assume that if no sprites were loaded, user must have forgotten to execute DefaultSettingsLoader first
        if (sprites == null) {
            Debug.Log("jeste li mozda zaboravili prvo izvrsiti skriptu DefaultSettingsLoader?");
            return;
        }

        Debug.Log("Setting code...");
        GameController.SetCode();
        // These objects are templates. Hiding them keeps the originals off screen, and each clone
        // is activated on its own.
        this.slot.SetActive(false);
        this.placed.SetActive(false);
        this.feedbackObject.SetActive(false);
        this.settings = DBAdapter.SettingsDataDAOcustom.get();
        this.currentMoveSlots = new List<Transform>();
        canvasScale = canvas.GetComponent<RectTransform>().lossyScale.x;
        SpriteRenderer feedbackSr = this.feedbackBackground.GetComponent<SpriteRenderer>();
        // Stored in canvas units by dividing by canvasScale, because feedback is positioned inside
        // the canvas scroll content.
        this.feedbackDimensions = new Vector2(feedbackSr.bounds.size.x / canvasScale, feedbackSr.bounds.size.y / canvasScale);

        // Width for the slots is computed in world units before the feedback background is hidden.
        // The feedback column's width is reserved on the right of each bar.
        float availableWidthForSlots = PositioningScript.getWorldDimensions().x - feedbackSr.bounds.size.x;
        // Deactivated only now, as an inactive renderer's bounds are empty.
        this.feedbackBackground.SetActive(false);

        this.slotBarInfo = new Bar(this.slot, settings.ChosenSlotsNum, availableWidthForSlots, canvasScale);
        // Placeables live in world space, not in the canvas, so they get a scale of 1.0.
        this.placeablesBarInfo = new Bar(this.placeable, settings.ChosenPlaceableObjectsNum, PositioningScript.getWorldDimensions().x, 1.0f);


        // Button heights go into the offsets first, because every later positioning step reads
        // them.
        this.addButtonsHeigthToSouthVerticalOffset();
        this.addButtonsHeigthToNorthVerticalOffset();
        

        this.positionPlaceables();
        this.positionScrollView();
        this.positionScrollableContent();
        this.positionBackgrounds();
        this.positionNewSlots();
    }

    private void positionScrollableContent () {
        RectTransform srRect = this.scrollView.GetComponent<RectTransform>();
        RectTransform scrollableContent = this.slot.transform.parent.GetComponent<RectTransform>();

        this.contentHeigth = scrollableContent.rect.height;
        this.contentWidth = scrollableContent.rect.width;

        // Room is made for every possible move plus one extra object height. For example, 10 moves
        // with a bar height of 40 give 10 × (40 + 5) + 20 = 470 when objects are 20 tall.
        float newHeight = GameController.GetMaxNumberOfMoves() * (this.slotBarInfo.barHeight + this.spaceBetweenSlotBars);
        newHeight += this.slotBarInfo.ObjectDimensions.y; // just because of the gap space so we can feedbackDimension from the bottom

        // The content is never shorter than the visible scroll area. If the view is 600 tall, the
        // 470 from the example becomes 600.
        newHeight = Math.Max(newHeight, srRect.rect.height);
        // later you'll find out that we need width bigger than this.slotbarInfo.barHeight.
        // the game works in a vertical mode. nonetheless we need the height not to be smaller than its size

        scrollableContent.sizeDelta = new Vector2(1.0f, newHeight); // works with percentages
        this.contentHeigth = newHeight;
        // Scrolls to the bottom, where the first slot bar is placed.
        this.scrollView.GetComponent<ScrollRect>().normalizedPosition = Vector2.zero;
    }


    /// <summary>
    /// Stretches the top background over the northOffset band and the bottom one over the
    /// southOffset band, each across the full world width.
    /// </summary>
    private void positionBackgrounds() {
        float topBgWidth = topBackgroundSr.sprite.bounds.size.x;
        float topBgHeigth = topBackgroundSr.sprite.bounds.size.y;
        float botBgWidth = bottomBackgroundSr.sprite.bounds.size.x;
        float botBgHeigth = bottomBackgroundSr.sprite.bounds.size.y;

        Vector2 worldSize = PositioningScript.getWorldDimensions();
       
        Vector2 bottomLeftCorner = -worldSize / 2 + new Vector2(0, this.southOffset);
        Vector2 topRightCorner = worldSize / 2 - new Vector2(0, this.northOffset);

        // The vertical centre is the midpoint between the band's edge and the screen top. With a
        // world height of 10 and northOffset 1, that is (4 + 5) / 2 = 4.5.
        float topBgVertical = (topRightCorner.y + (worldSize.y / 2)) / 2.0f;

        // Same idea at the bottom. With southOffset 3, bottomLeftCorner.y is -2, so the centre is
        // (-2 - 5) / 2 = -3.5.
        float botBgVertical = (bottomLeftCorner.y - (worldSize.y / 2)) / 2.0f;

        // Dividing the target size by the sprite's native size gives the scale that makes the
        // sprite exactly fill the band.
        topBackgroundSr.transform.localScale = new Vector2(worldSize.x / topBgWidth,
                this.northOffset / topBgHeigth);
        topBackgroundSr.transform.localPosition = new Vector2(0.0f, topBgVertical);


        bottomBackgroundSr.transform.localScale = new Vector2(worldSize.x / botBgWidth, this.southOffset / botBgHeigth);
        bottomBackgroundSr.transform.localPosition = new Vector2(0.0f, botBgVertical);
    }

    
    private void addButtonsHeigthToNorthVerticalOffset() {
        this.northOffset += this.getButtonHeigth(this.backButton);
    }


    private void addButtonsHeigthToSouthVerticalOffset() {
        this.southOffset += this.getButtonHeigth(this.finishMoveButton);
    }

    /// <summary>
    /// Returns the height in world units. GetWorldCorners fills index 0 with the bottom-left corner
    /// and index 2 with the top-right corner.
    /// </summary>
    private float getButtonHeigth(Button button) {
        Vector3[] buttonCorners = new Vector3[4];
        button.GetComponent<RectTransform>().GetWorldCorners(buttonCorners);
        return Math.Abs(buttonCorners[2].y - buttonCorners[0].y);
    }

    /// <summary>
    /// The scroll view takes the full width and the height between the two offset bands, centred
    /// vertically between them.
    /// </summary>
    private void positionScrollView() {
        Vector2 worldSize = PositioningScript.getWorldDimensions();
        
        // update coordinates of left down corner and up right corner
        Vector2 bottomLeftCorner = -worldSize / 2 + new Vector2(0, this.southOffset);
        Vector2 topRightCorner = worldSize / 2 - new Vector2(0, this.northOffset);

        float scrollViewVerticalPosition = (topRightCorner.y + bottomLeftCorner.y) / 2.0f;
        float scrollViewHeight = Math.Abs(topRightCorner.y - bottomLeftCorner.y);
        float scrollViewWidth = worldSize.x;
        scrollView.transform.position = new Vector3(0.0f, scrollViewVerticalPosition);
        RectTransform rtScroll = this.scrollView.transform.GetComponent<RectTransform>();
        // sizeDelta is in canvas units, so the world sizes are divided by canvasScale.
        rtScroll.sizeDelta = new Vector2(scrollViewWidth / this.canvasScale, scrollViewHeight / this.canvasScale);
    }

    /// <summary>
    /// Lays out the placeable sprites from the bottom-left corner, just above the bottom button.
    /// Rows stack upward and columns go right. Sprites are used in order, so there must be at least
    /// as many sprites as the rows hold in total.
    /// </summary>
    private void positionPlaceables() {
        SpriteRenderer placeableSr = this.placeable.GetComponent<SpriteRenderer>();
        Sprite[] sprites = DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites;

        Vector2 objectDimensions = placeablesBarInfo.ObjectDimensions;

        Vector2 worldSize = PositioningScript.getWorldDimensions();

        Vector2 placeableCentralPosition = -worldSize / 2 + objectDimensions / 2 + new Vector2(0, this.southOffset);

        int placeableIndex = 0;

        int[] placeableNumberArray = placeablesBarInfo.numOfObjectsForEachRow;

        for (int i = 0; i < placeableNumberArray.Length; i++) {
            for (int j = 0; j < placeableNumberArray[i]; j++) {
                // Each clone copies the template's sprite at the moment it is instantiated.
                // Changing the template sprite before every Instantiate gives each copy its own
                // sprite.
                placeableSr.sprite = sprites[placeableIndex++];
                Instantiate(placeableSr,
                    new Vector2(placeableCentralPosition.x + j * objectDimensions.x, placeableCentralPosition.y + i * objectDimensions.y), Quaternion.identity);
            }
        }
        // The template is no longer needed once all copies exist.
        Destroy(this.placeable); // destroy from the scene
        // The scroll view is placed above the placeables because southOffset grows here, before
        // positionScrollView runs.
        this.southOffset += this.placeablesBarInfo.barHeight;
        this.southOffset += 0.3f; /*little bit more space for left and right sides. Otherwise we can clip
                               whole 2D placeables across screen border */
    }


    /// <summary>
    /// Adds one new bar of slots above the previous bars and makes its slots the only tappable
    /// ones.
    /// </summary>
    public void positionNewSlots() {
        Vector2 objectDimensions = slotBarInfo.ObjectDimensions;
        this.currentMoveSlots.Clear();

        int[] slotsNumberArray = slotBarInfo.numOfObjectsForEachRow;

        for (int i = 0; i < slotsNumberArray.Length; i++) {
            for (int j = 0; j < slotsNumberArray[i]; j++) {

                GameObject newSlot = UnityEngine.Object.Instantiate(slot);
                newSlot.transform.SetParent(this.slot.transform.parent, false);

                Transform newSlotTransform = newSlot.GetComponent<Transform>();
                // x starts at the content's left edge, and each slot is centred in its column.
                float x = -contentWidth / 2 + j * objectDimensions.x + objectDimensions.x / 2;
                // y starts at the content bottom and is raised by southOffsetInsideScrollView,
                // which is the height already taken by earlier bars.
                float y = -contentHeigth / 2 + i * objectDimensions.y + objectDimensions.y / 2 + southOffsetInsideScrollView;

                newSlotTransform.localPosition = new Vector3(x, y, 0);
                newSlot.SetActive(true);
                this.currentMoveSlots.Add(newSlot.transform);
            }
        }

        // Each call moves the next bar up by one bar height plus the gap. After the first call the
        // offset is barHeight + 5.
        this.southOffsetInsideScrollView += this.slotBarInfo.barHeight + this.spaceBetweenSlotBars;
    }

    

    /// <summary>
    /// Draws the feedback for the latest move next to the newest slot bar. It must be called after
    /// positionNewSlots and before the next call to it, because it reads the already advanced
    /// southOffsetInsideScrollView.
    /// </summary>
    public void showNewFeedback (int rightPositionAndColorNum, int wrongPositionRightColorNum, int slotsNum) {

        if (this.settings.HardcoreMode) {
            foreach(GameObject go in this.lastFeedbackObjects) {
                go.SetActive(false);
            }
        }
        // The list is cleared in every mode, so it holds only the latest feedback's objects. In
        // hardcore mode the previous feedback is hidden first, so only one feedback stays visible.
        this.lastFeedbackObjects.Clear();

        GameObject newFeedbackBackground = UnityEngine.Object.Instantiate(this.feedbackBackground);
        this.lastFeedbackObjects.Add(newFeedbackBackground);
        newFeedbackBackground.transform.SetParent(this.feedbackBackground.transform.parent, false);

        Transform feedbackBackgroundTransform = newFeedbackBackground.GetComponent<Transform>();
        float x = contentWidth / 2 - feedbackDimensions.x / 2;
        // After the first bar the offset is barHeight + 5. y becomes -contentHeigth / 2 +
        // barHeight - feedbackDimensions.y / 2, so the background's top edge lines up with the top
        // of the latest bar.
        float y = -contentHeigth / 2 - feedbackDimensions.y / 2 + this.southOffsetInsideScrollView - this.spaceBetweenSlotBars;
        feedbackBackgroundTransform.localPosition = new Vector3(x, y, 0);
        newFeedbackBackground.SetActive(true);


        // This copy of the hidden template stays inactive. It only serves as the scaled template
        // for the grid cells below.
        GameObject oneFeedback = UnityEngine.Object.Instantiate(feedbackObject);
        this.lastFeedbackObjects.Add(oneFeedback);

        SpriteRenderer feedbackSr = oneFeedback.GetComponent<SpriteRenderer>();
        float spriteX = feedbackSr.sprite.bounds.size.x;
        float spriteY = feedbackSr.sprite.bounds.size.y;


        // one feedback will represent the slot. hence it must be smaller before you calculate. Otherwise the Bar
        // object will overlap when handling slots and feedbacks
        int feedbackColumnNum = (int)Math.Ceiling(Math.Sqrt(slotsNum));
        Debug.Log(this.feedbackBackground.GetComponent<SpriteRenderer>().bounds.size.x);
        oneFeedback.transform.localScale = new Vector2(spriteX / feedbackColumnNum, spriteY / feedbackColumnNum);

        // determine how many feedbacks will be in each row or column.
        Bar feedbackBarInfo = new Bar(oneFeedback, slotsNum,
                this.feedbackBackground.GetComponent<SpriteRenderer>().sprite.bounds.size.x, canvasScale);

        Vector2 ObjectDimensions = feedbackBarInfo.ObjectDimensions;
        int[] numOfObjectsForEachRow = feedbackBarInfo.numOfObjectsForEachRow;

        // holder for feedback
        // because it is matrix feedback (like exercise feedback) we use coordinate system that starts from top left corner
        int slotsLeftNum = slotsNum;
        // Row i runs down from the top and column j runs right from the left, with the whole grid
        // centred on the feedback background.
        for (int i = 0; i < feedbackColumnNum; i++) { // can use both colmns or rows
            for (int j = 0; j < feedbackColumnNum; j++) {
                GameObject oneFeedback2 = UnityEngine.Object.Instantiate(oneFeedback);
                this.lastFeedbackObjects.Add(oneFeedback2);
                oneFeedback2.transform.SetParent(feedbackBackgroundTransform, false);

                Transform feedbackTransform = oneFeedback2.GetComponent<Transform>();
                SpriteRenderer feedbackSprRenderer = oneFeedback2.GetComponent<SpriteRenderer>();
                x = -ObjectDimensions.x * feedbackColumnNum / 2
                    + j * ObjectDimensions.x + ObjectDimensions.x / 2;
                y = +ObjectDimensions.y * feedbackColumnNum / 2
                    - i * ObjectDimensions.y - ObjectDimensions.y / 2;
                Debug.Log(ObjectDimensions.x);
                // The cell offsets are multiplied by canvasScale before being used as local
                // positions under the background.
                feedbackTransform.localPosition = new Vector3(x * canvasScale, y * canvasScale, 0);
                this.currentMoveSlots.Add(oneFeedback2.transform);

                // Cells are coloured in order: green first, then yellow. Remaining cells stay
                // inactive, because the template was inactive. For example, (2, 1, 4) gives cells
                // 0–1 green, cell 2 yellow and cell 3 hidden.
                if (rightPositionAndColorNum-- > 0) {
                    feedbackSprRenderer.color = Color.green;
                    oneFeedback2.SetActive(true);
                }
                else if (wrongPositionRightColorNum-- > 0) {
                    feedbackSprRenderer.color = Color.yellow;
                    oneFeedback2.SetActive(true);
                }

                // Stops once one cell per slot has been made, leaving the rest of the square
                // empty.
                if (--slotsLeftNum == 0) {
                    return;
                }
            }
        }

    }

    /// <summary>
    /// orthographicSize is half the view height. A size of 5 on a 1080 × 1920 screen gives a height
    /// of 10 and a width of 10 / 1920 × 1080 = 5.625.
    /// </summary>
    public static Vector2 getWorldDimensions() {
        float cameraWorldHeight = Camera.main.orthographicSize * 2.0f;
        float cameraWorldWidth = cameraWorldHeight / Screen.height * Screen.width;
        return new Vector2(cameraWorldWidth, cameraWorldHeight);
    }

}
