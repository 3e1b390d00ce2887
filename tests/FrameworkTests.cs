/*
 * Exercises the framework the game is built on, one piece per test: routing named actions to
 * providers, the event bus, scene loading through a loading scene, delayed and coded handler
 * messages, the boolean expression parser, nested real-time coroutines, deep cloning, removing
 * component event handlers, and UI state transitions. Time moves only when a test calls Player.Run
 * or Player.Step, so every delayed or coroutine-driven assertion depends on how far those calls
 * advance the clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using jalriNor.Async;
using jalriNor.Cs;
using jalriNor.Cs.Delegates;
using jalriNor.Cs.Expressions;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Common;
using jalriNor.UI;
using jalriNor.Unity.Scenes;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; the legion,
    /// bus and handler are reached through static Instance properties and would otherwise keep
    /// listeners, actions and scene params from earlier tests.
    /// </summary>
    public FrameworkTests() { Support.Reset(); }

    [Fact]
    public void LegionRoutesActionsToProvidersAndBack()
    {
        var legion = DoodleLegion.Instance;
        var router = legion.Get<IRouter>();
        var param = new MainSceneParam("stagemap");
        legion.SceneSetSceneParam("Main", param);
        Assert.Same(param, legion.SceneGetSceneParam<MainSceneParam>("Main"));
        // The param set through the legion is the very object held by the scene provider's own
        // scene manager, while the global SceneManager.Instance sees nothing, so the two managers
        // are distinct.
        Assert.Same(param, ((SceneProvider)router.GetProvider(SceneProvider.PROVIDER_SCENE)).sceneManager.GetSceneParam("Main"));
        Assert.Null(SceneManager.Instance.GetSceneParam("Main"));
        Assert.False(legion.SceneIsLoading());

        var got = new List<int>();
        // Register and post both travel through the router by action name: the register payload is
        // the listener cast to an Action of the event type, and the post payload is the event
        // itself, here with id 3.
        router.Route<ak_UpdateItemEvent>(EventProvider.ACTION_EVENT_REGISTER, (Action<ak_UpdateItemEvent>)(e => got.Add(e.id)));
        router.Route<ak_UpdateItemEvent>(EventProvider.ACTION_EVENT_POST, new ak_UpdateItemEvent(3));
        Assert.Equal(new[] { 3 }, got);

        // An unknown action name is accepted without throwing, and RouteWithResult for one yields
        // default(bool), which is false.
        router.Route("ACTION_UNKNOWN", 1);
        Assert.False(router.RouteWithResult<bool>("ACTION_UNKNOWN"));
    }

    [Fact]
    public void EventBusDeliversByStaticTypeOncePerListenerPastAFailingOne()
    {
        var bus = ak_EventManager.Instance;
        var got = new List<int>();
        Action<ak_UpdateItemEvent> add = e => got.Add(e.id);
        bus.Register(add);
        // Trace: registering the same delegate twice still delivers the first post once; the
        // throwing listener does not stop delivery; the listener on the base ak_Event type never
        // runs. After one Unregister the second post adds nothing, so got is just [1].
        bus.Register(add);
        bus.Register<ak_UpdateItemEvent>(e => throw new InvalidOperationException());
        bus.Register<ak_Event>(e => got.Add(-1));
        bus.Post(new ak_UpdateItemEvent(1));
        bus.Unregister(add);
        bus.Post(new ak_UpdateItemEvent(2));
        Assert.Equal(new[] { 1 }, got);
    }

    [Fact]
    public void SceneLoadsThroughTheLoadingSceneWithCallbacksInOrder()
    {
        var log = new List<string>();
        var progress = new List<float>();
        // Keeps the handler's GameObject alive across the scene loads that follow, so it is not
        // destroyed with either scene.
        Object.DontDestroyOnLoad(Handler.Instance.gameObject);
        var loading = new List<bool>();
        // Start is logged while LoadingScene is the loaded level, and finish only once Main is
        // loaded. The progress callback also records whether SceneIsLoading still reports true at
        // that moment.
        DoodleLegion.Instance.SceneRegister(() => log.Add("start " + Application.loadedLevelName), p => { progress.Add(p); loading.Add(DoodleLegion.Instance.SceneIsLoading()); }, () => log.Add("finish " + Application.loadedLevelName));
        DoodleLegion.Instance.SceneLoadAsync("Main", "LoadingScene", new MainSceneParam("upgrade"));
        // The loading flag is set synchronously, before any time passes.
        Assert.True(DoodleLegion.Instance.SceneIsLoading());
        Player.Run(10f);
        Assert.Equal(new[] { "start LoadingScene", "finish Main" }, log);
        // Progress arrives as exactly a hundred steps, 0.01 through 1.00. Because no callback saw
        // the flag false, SceneIsLoading stays true even in the final progress callback.
        Assert.Equal(Enumerable.Range(1, 100).Select(i => i / 100f), progress);
        Assert.DoesNotContain(false, loading);
        Assert.False(DoodleLegion.Instance.SceneIsLoading());
        Assert.Equal("upgrade", DoodleLegion.Instance.SceneGetSceneParam<MainSceneParam>("Main").NextState);
    }

    [Fact]
    public void HandlerDelaysInScaledOrRealTime()
    {
        var fired = new List<string>();
        // Both delays are 1s at half speed. After 1.2s of real time only the real-time one has
        // fired, because the scaled clock stands at 0.6. After a further 1s the scaled clock
        // reaches 1.1 and the other one fires.
        Time.timeScale = 0.5f;
        Handler.Instance.HandleDelay(m => fired.Add("scaled"), 1f);
        Handler.Instance.HandleDelay(m => fired.Add("real"), 1f, true);
        Player.Run(1.2f);
        Assert.Equal(new[] { "real" }, fired);
        Player.Run(1f);
        Assert.Equal(new[] { "real", "scaled" }, fired);
    }

    [Fact]
    public void HandlerSendsMessagesToTheActionOfTheirCode()
    {
        var h = Handler.Instance;
        var got = new List<object>();
        h.AddHandleAction(1, m => got.Add("replaced"));
        // A second action for the same code replaces the first, so "replaced" is never logged.
        h.AddHandleAction(1, m => got.Add(m));
        var msg = new Handler.Message { what = 1, message = "x" };
        h.SendMessage(1);
        h.SendMessage(msg);
        h.SendMessage(2);
        h.RemoveHandleAction(1);
        h.SendMessage(1);
        // Sending a bare code passes the action a null message; sending a Message passes that
        // object. Code 2 has no action and a removed code is ignored, so only these two entries
        // are recorded.
        Assert.Equal(new object[] { null, msg }, got);
    }

    /// <summary>
    /// Test subclass that turns each variable name into an indexer lookup on vars inside the
    /// expression tree. Values are therefore read when Value is called, not when the text is
    /// parsed. Parse runs only after vars is assigned because VariableNode embeds the dictionary as
    /// a constant node.
    /// </summary>
    class Expr : AbsBoolYxExpression
    {
        readonly Dictionary<string, int> vars;
        public Expr(string text, Dictionary<string, int> vars) : base(text) { this.vars = vars; Parse(); }
        public List<string> Names { get { return parameters; } }
        protected override Expression VariableNode(string name) { return Expression.Property(Expression.Constant(vars), "Item", Expression.Constant(name)); }
    }

    [Fact]
    public void ExpressionsReadTriggerAndAchievementForms()
    {
        var vars = new Dictionary<string, int> { ["group_1_killed"] = 1, ["silent_kill_found"] = 0, ["wave_time_used"] = 30, ["achv_killed_total"] = 10 };
        var win = new Expr("group_1_killed >= 2 && silent_kill_found < 1", vars);
        var lose = new Expr("wave_time_used>=60||silent_kill_found>=1", vars);
        // win starts as 1 >= 2, which is false. Raising group_1_killed to 2 makes both sides true.
        // lose is 30>=60 || 0>=1, which is false, until wave_time_used becomes 60.
        Assert.False(win.Value());
        vars["group_1_killed"] = 2;
        Assert.True(win.Value());
        Assert.False(lose.Value());
        vars["wave_time_used"] = 60;
        Assert.True(lose.Value());
        // Names lists the variables in the order they first appear, leaving out literals and
        // operators.
        Assert.Equal(new[] { "group_1_killed", "silent_kill_found" }, win.Names);
        Assert.True(new Expr("achv_killed_total>=10", vars).Value());
        // Multiplication binds before addition: 1+6 equals 7, whereas a strict left-to-right
        // reading would give 9.
        Assert.True(new Expr("1+2*3==7", vars).Value());
        Assert.False(new Expr("", vars).Value());
    }

    [Fact]
    public void ExpressionParserErrorCases()
    {
        var vars = new Dictionary<string, int> { ["a"] = 5 };
        // A single "=", a "!=" and a decimal literal each fail during construction, each with the
        // exception type asserted here.
        Assert.Throws<InvalidCastException>(() => new Expr("a=5", vars));
        Assert.Throws<ArgumentException>(() => new Expr("a!=5", vars));
        Assert.Throws<InvalidOperationException>(() => new Expr("a>=1.5", vars));
        // A minus sign after a name is read as subtraction, not as part of the name: 5-1=4, and 4
        // >= 4. Spaces around operators are accepted.
        Assert.True(new Expr("a-1>=4", vars).Value());
        Assert.True(new Expr("a - 5 == 0", vars).Value());
        // A quoted literal containing a space is recorded as one parameter name, quotes included.
        Assert.Equal(new[] { "\"x y\"" }, new Expr("\"x y\" == 1", vars).Names);
    }

    class TwoWaits : AbsCustomCoroutine
    {
        public override IEnumerator CoroutineMethod()
        {
            yield return new WaitForRealSeconds(1f);
            yield return new WaitForRealSeconds(1f);
        }
    }

    IEnumerator Steps(List<string> log)
    {
        log.Add("begin");
        yield return new TwoWaits();
        log.Add("end");
    }

    [Fact]
    public void CustomCoroutinesRunNestedInRealTime()
    {
        var log = new List<string>();
        Time.timeScale = 0f;
        // With the time scale at 0, only real-time waits can finish. The outer enumerator resumes
        // only after both of TwoWaits' one-second waits have passed, so "end" is still missing at
        // 1.5s and appears by 2.5s.
        new CoroutineTask(Steps(log), true);
        Player.Run(1.5f);
        Assert.Equal(new[] { "begin" }, log);
        Player.Run(1f);
        Assert.Equal(new[] { "begin", "end" }, log);
    }

    class Panel : AbsPanelState
    {
        public List<string> log = new List<string>();
        public override string GoName() { return "panel"; }
        public override string Key() { return "Panel"; }
        public override void Prepare() { }
        public override void Reset(IUIState state, params object[] messages) { log.Add("reset"); }
        /// <summary>
        /// The base transition is yielded as a nested coroutine, so "in done" is logged only after
        /// it completes.
        /// </summary>
        public override IEnumerator PushIn(IUIState state, params object[] messages)
        {
            log.Add("in");
            yield return base.PushIn(state, messages);
            log.Add("in done");
        }
    }

    class Dialog : AbsDialogState
    {
        public override string GoName() { return "dialog"; }
        public override string Key() { return "Dialog"; }
        public override void Prepare() { }
        public override void Reset(IUIState state, params object[] messages) { }
    }

    [Fact]
    public void DeepCloneCopiesTheRuntimeType()
    {
        var panel = new Panel();
        // DeepClone, typed as the abstract base, still returns a Panel, and the clone's log is the
        // same list object as the original's.
        Assert.Same(panel.log, ((Panel)ClassHelper.DeepClone<AbsPanelState>(panel)).log);
    }

    class Clicker : System.ComponentModel.Component
    {
        /// <summary>
        /// RemoveEvent names this key field. BigClicker declares no such field, so its removal
        /// succeeds through the field on the base class.
        /// </summary>
        static readonly object EventClick = new object();
        public event EventHandler Click { add { Events.AddHandler(EventClick, value); } remove { Events.RemoveHandler(EventClick, value); } }
    }

    class BigClicker : Clicker { }

    [Fact]
    public void RemoveEventTakesOutTheHandlersUnderTheKeyField()
    {
        Clicker clicker = new Clicker(), big = new BigClicker();
        foreach (Clicker c in new[] { clicker, big }) { c.Click += delegate { }; c.Click += (o, e) => { }; }
        DelegateExtensions.RemoveEvent(clicker, "EventClick");
        DelegateExtensions.RemoveEvent((BigClicker)big, "EventClick");
        Assert.Null(DelegateExtensions.GetObjectEventList(clicker, "EventClick"));
        Assert.Null(DelegateExtensions.GetObjectEventList(big, "EventClick"));
    }

    [Fact]
    public void UIStateTransitionsRunAsNestedCoroutinesAndBlockMeanwhile()
    {
        var panelGo = new GameObject("panel");
        var dialogGo = new GameObject("dialog");
        var panel = new Panel();
        IUIState ui = panel, dialog = new Dialog();
        // The start callback and the synchronous part of PushIn run immediately. The state reports
        // itself unavailable until two 0.1s steps finish the transition and run the finish
        // callback.
        ui.PushIn(null, () => panel.log.Add("start"), () => panel.log.Add("finish"));
        Assert.Equal(new[] { "start", "in" }, panel.log);
        Assert.False(panel.IsAvailable);
        Player.Step(0.1f);
        Player.Step(0.1f);
        Assert.Equal(new[] { "start", "in", "in done", "finish" }, panel.log);
        Assert.True(panel.IsAvailable);

        dialog.PushIn(panel, null, null);
        // Pushing the dialog over the panel leaves the panel's GameObject active and records the
        // panel as the dialog's LastState.
        ui.PushOut(dialog, null, null);
        Player.Step(0.1f);
        Assert.True(panelGo.activeSelf);
        Assert.Same(panel, dialog.LastState);

        dialog.PopOut(panel, null, null);
        ui.PopIn(dialog, null, null);
        Player.Step(0.1f);
        Assert.False(dialogGo.activeSelf);
        // Skip(4) drops the first transition's entries. Popping back into the panel runs PushIn
        // with Reset called inside the base transition, between "in" and "in done".
        Assert.Equal(new[] { "in", "reset", "in done" }, panel.log.Skip(4));
    }
}
