/*
 * Builds a small blending kitchen in code and drives it from text: Main optionally seeds Random,
 * calls Load once and passes each standard-input line to Run. Load must come first, since the
 * pointer words go through the InputActions component it keeps in _input. Run turns a line into
 * one of three things: one pointer message plus one frame, a run of fixed-length frames, or a Show
 * listing of the active objects, which is the text the tests search. Make, Art and Zone place
 * objects, add blank-sprite children and mark drop targets.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Does the engine's part: builds the kitchen in code, runs the frames and delivers pointer input
/// typed on standard input.
/// </summary>
public static class Kitchen
{
    /// <summary>
    /// Each pointer word runs one frame of this length, and "wait S" runs S / FrameTime frames,
    /// rounded: "wait 0.1" runs 5.
    /// </summary>
    private const float FrameTime = 0.02f;

    /// <summary>
    /// Indexed by (int)type in Load, so each Ingredient.Type value needs an entry here; a value of
    /// 7 or more would throw.
    /// </summary>
    private static readonly Color[] IngredientColours =
    {
        new Color(0.8f, 0.7f, 0.4f), new Color(0.9f, 0.8f, 0.9f), new Color(1f, 0.5f, 0f), new Color(0.9f, 0.9f, 0.7f),
        new Color(0.9f, 0.1f, 0.1f), new Color(0.9f, 0.7f, 0.3f), new Color(0.8f, 0.4f, 0.2f)
    };

    /// <summary>
    /// Set by Load; a point, press or release before Load throws NullReferenceException in Send.
    /// </summary>
    private static InputActions _input;

    /// <summary>
    /// Optional argument: a seed for Random. Each line of standard input is one pointer event.
    /// </summary>
    public static void Main(string[] args)
    {
        // Seeded before Load, because Load's first frame already starts the scripts and the tests
        // show the customer's order depends on the seed.
        if (args.Length > 0) Random.InitState(int.Parse(args[0]));
        Load();
        for (var line = Console.ReadLine(); line != null; line = Console.ReadLine()) Run(line);
    }

    /// <summary>
    /// Empties the scene, creates the kitchen's objects and runs the first frame, which starts them.
    /// </summary>
    public static void Load()
    {
        Engine.LoadScene();
        // HeldObject is static and outlives LoadScene, so it is cleared here.
        Cursor.HeldObject = null;
        Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
        _input = Make("Input").AddComponent<InputActions>();
        var cursor = Make("Cursor").AddComponent<Cursor>();
        cursor.gameObject.AddComponent<StickToCursor>();
        cursor.handOpen = Art("Hand Open", cursor.transform).gameObject;
        cursor.handClosed = Art("Hand Closed", cursor.transform).gameObject;

        var customer = Make("Customer", null, 6, 0, 0).AddComponent<Customer>();
        customer.customerName = "Ada";
        Zone(customer.gameObject, 2, 3);

        var manager = Make("Brewing Manager").AddComponent<BrewingManager>();
        manager.AvailableIngredients = Enum.GetValues<Ingredient.Type>().Select(type =>
        {
            var ingredient = ScriptableObject.CreateInstance<Ingredient>();
            ingredient.type = type;
            ingredient.sprite = new Sprite(type.ToString());
            ingredient.color = IngredientColours[(int)type];
            return ingredient;
        }).ToList();
        manager.AvailableToppings = Enum.GetValues<Topping.Type>().Select(type =>
        {
            var topping = ScriptableObject.CreateInstance<Topping>();
            topping.type = type;
            topping.sprite = new Sprite(type.ToString());
            return topping;
        }).ToList();
        manager.customer = customer;
        // A template: after Load the tests find a copy named "Bubble(Clone)", and this template is
        // hidden at the end of the block.
        manager.bubble = Make("Bubble", Make("Canvas", null, 6, 3, 0).transform);
        Make("Name", manager.bubble.transform).AddComponent<TMP_Text>();
        for (var i = 1; i <= 3; i++) Make("Ingredient #" + i, manager.bubble.transform).AddComponent<Image>();
        Art("Bowl", manager.bubble.transform);
        manager.bubble.SetActive(false);

        var blender = Make("Blender");
        blender.AddComponent<Animator>();
        var blenderBox = blender.AddComponent<BoxCollider2D>();
        blenderBox.size = new Vector2(2, 2);
        // The collider and Draggable start disabled; the tests can drag the blender only after a
        // blend has finished.
        blenderBox.enabled = false;
        blender.AddComponent<Draggable>().enabled = false;
        blender.AddComponent<SnapToDropzone>();
        var bowl = Make("Bowl", blender.transform).AddComponent<Container>();
        blender.AddComponent<Blender>().Container = bowl;
        bowl.sprite1 = Art("Fill 1", bowl.transform);
        bowl.sprite2 = Art("Fill 2", bowl.transform);
        bowl.sprite3 = Art("Fill 3", bowl.transform);
        Zone(bowl.gameObject, 2, 2);
        var lid = Make("Lid", blender.transform, 0, 1.5f, -1);
        lid.AddComponent<Draggable>();
        var containerLid = lid.AddComponent<ContainerLid>();
        containerLid.ContainerParent = blender;
        containerLid.Container = bowl;
        lid.AddComponent<SnapToDropzone>();
        lid.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
        lid.AddComponent<SpriteRenderer>().sprite = new Sprite("Lid");
        // Dropping the lid back on this zone is what closes the bowl in the tests.
        containerLid.ContainerLidDropzone = Zone(Make("Lid Dropzone", blender.transform, 0, 1.5f, 0), 2, 0.5f);

        foreach (var ingredient in manager.AvailableIngredients)
        {
            // Foods lie in a row at x = -6 + 2 × value, y -3: POTATO, value 0, sits at (-6, -3);
            // BlenderTests.Feed uses the same formula.
            var food = Make(ingredient.type.ToString(), null, -6 + 2 * (int)ingredient.type, -3, 0);
            food.AddComponent<SpriteRenderer>().sprite = ingredient.sprite;
            food.AddComponent<BoxCollider2D>();
            food.AddComponent<Draggable>().resetWhenDropped = true;
            food.AddComponent<DraggableFood>();
            food.AddComponent<IngredientData>().Ingredient = ingredient;
        }

        // A zero-length frame runs Awake and Start for everything made above without moving time.
        Engine.RunFrame(0);
    }

    /// <summary>
    /// Plays one typed line: point X Y, press, release, wait S or show.
    /// </summary>
    public static void Run(string line)
    {
        // A blank line gives null from FirstOrDefault and, like an unknown word, does nothing;
        // point or wait without their numbers throw.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "point":
                Send("OnPoint", new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "press":
                Send("OnClick", 1f);
                break;
            case "release":
                Send("OnClick", 0f);
                break;
            case "wait":
                for (var i = 0; i < Math.Round(Number(words[1]) / FrameTime); i++) Engine.RunFrame(FrameTime);
                break;
            case "show":
                Show();
                break;
        }
    }

    private static void Send(string message, object value)
    {
        // Each pointer event gets a frame of its own, so scripts see point, press and release in
        // separate Updates.
        _input.SendMessage(message, new InputValue(value));
        Engine.RunFrame(FrameTime);
    }

    /// <summary>
    /// Prints a line for each active object, in scene order, indented by its depth.
    /// </summary>
    private static void Show()
    {
        // Hidden objects and their children are not listed, so the bubble template never prints.
        foreach (var o in Engine.Objects())
        {
            var line = new StringBuilder();
            // Two spaces per ancestor: Fill 2, under Bowl under Blender, prints with four.
            for (var parent = o.transform.parent; parent != null; parent = parent.parent) line.Append("  ");
            var p = o.transform.position;
            line.Append(o.name + " " + Numbers(p.x, p.y, p.z));
            var text = o.GetComponent<TMP_Text>();
            if (text) line.Append(" text \"" + text.text + "\"");
            var image = o.GetComponent<Image>();
            if (image && image.sprite) line.Append(" sprite " + image.sprite.name);
            var renderer = o.GetComponent<SpriteRenderer>();
            if (renderer && renderer.enabled)
            {
                // Renderer colour times material colour, channel by channel, so an alpha of 0 in
                // either prints alpha 0.
                var c = renderer.color * renderer.material.color;
                if (renderer.sprite) line.Append(" sprite " + renderer.sprite.name);
                line.Append(" colour " + Numbers(c.r, c.g, c.b, c.a));
            }
            var s = o.transform.localScale;
            if (s != Vector3.one) line.Append(" scale " + Numbers(s.x, s.y, s.z));
            var animator = o.GetComponent<Animator>();
            // Only bools that are currently true print, as " Blending=true".
            if (animator) line.Append(string.Concat(animator.parameters.Where(animator.GetBool).Select(n => " " + n + "=true")));
            Console.WriteLine(line);
        }
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static string Numbers(params float[] values)
    {
        return "(" + string.Join(", ", values.Select(v => v.ToString("F2", CultureInfo.InvariantCulture))) + ")";
    }

    /// <summary>
    /// The parent is set first, so x, y and z are local to it.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// A child that shows a blank sprite named after it.
    /// </summary>
    private static SpriteRenderer Art(string name, Transform parent)
    {
        var renderer = Make(name, parent).AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(name);
        return renderer;
    }

    private static Dropzone Zone(GameObject o, float width, float height)
    {
        o.layer = LayerMask.NameToLayer("Dropzone");
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return o.AddComponent<Dropzone>();
    }
}
