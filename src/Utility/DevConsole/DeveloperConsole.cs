/*
 * An in-game text console for Unity. It shows a scrolling list of colored text lines above an
 * input field, reads typed commands, and dispatches them to objects held in a static command list
 * sorted by name. Update polls the keyboard each frame: the activation key toggles the panel, the
 * arrow keys walk the command history, the autocomplete key completes a unique name prefix, and
 * any other key press refocuses the input. When the input ends with Enter, HandleCommand passes
 * the text to HandleCommandExecute, which records history, parses the text, looks up the command,
 * validates its arguments, runs it and echoes the result. Commands derive from Command<T> and
 * write output through its static Log helpers, which reach the console through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Utility.DevConsole
{
    /// <summary>
    /// Line views are recycled. Once _LinesLimit Text objects exist, the oldest one is moved to the
    /// bottom and reused instead of creating another.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class DeveloperConsole : MonoBehaviour
    {
        #region Nested Types
        /// <summary>
        /// Styling for lines and the input field. The colors decide how plain text, echoed
        /// commands, errors and command responses are shown. During play, OnValidate pushes Font
        /// and Size changes to lines that already exist.
        /// </summary>
        [Serializable]
        class FontSettings
        {
            /// <summary>
            /// May be left empty. LineTemplate and OnValidate then keep the default font of the
            /// Text component.
            /// </summary>
            public Font Font;
            [Range(4, 24)]
            public int Size = 14;
            public Color NormalColor = Color.white;
            public Color CommandColor = Color.green;
            public Color ErrorColor = Color.red;
            public Color ResponseColor = Color.gray;
        }
        /// <summary>
        /// Contract for a console command. ValidateArguments receives the words after the command
        /// name, and Execute runs only when it returns true. Register accepts a command only if its
        /// Name is non-blank and unique, ignoring case.
        /// </summary>
        public interface ICommand
        {
            void Execute(params string[] args);
            bool ValidateArguments(params string[] args);

            string Description { get; }
            string Name { get; }
            string ShortDescription { get; }
        }
        #endregion

        #region Statics and Constants
        /// <summary>
        /// Cached singleton. Awake sets it; Instance falls back to a scene search when it is
        /// missing.
        /// </summary>
        private static DeveloperConsole __Instance = null;

        /// <summary>
        /// Static, so it is shared by every console and kept across scene loads. Register re-sorts
        /// it by name, ignoring case, after each addition, so Commands and autocomplete see
        /// alphabetical order.
        /// </summary>
        private static List<ICommand> __RegisteredCommands = new List<ICommand>();
        #endregion

        #region Fields
        [SerializeField]
        private KeyCode _ActivationKey = KeyCode.BackQuote;
        [SerializeField]
        private KeyCode _AutocompleteKey = KeyCode.Tab;
        [SerializeField]
        private bool _HideAtStartup = true;
        /// <summary>
        /// When set and the console sits under a Canvas, Awake moves it onto its own copied canvas
        /// and marks that canvas DontDestroyOnLoad.
        /// </summary>
        [SerializeField]
        private bool _Persistent = true;
        [Range(32, 1024)]
        [SerializeField]
        private int _LinesLimit = 32;
        [Range(32, 128)]
        [SerializeField]
        private int _HistoryLimit = 32;

        [SerializeField]
        private Transform _MainContainer;
        [SerializeField]
        private InputField _Input;
        [SerializeField]
        private ScrollRect _ScrollView;
        [SerializeField]
        private FontSettings _FontSettings;

        /// <summary>
        /// The unsent text the user had typed before pressing Up to browse history. It is restored
        /// when Down steps back past the newest entry.
        /// </summary>
        private string _CachedCommand;
        /// <summary>
        /// Newest command at index 0; HandleCommandExecute inserts at the front.
        /// </summary>
        private List<string> _CommandsHistory;

        /// <summary>
        /// -1 means a fresh line is being edited; otherwise this is the index of the history entry
        /// shown. With 3 entries, Up moves the index -1→0→1→2 and stops at 2.
        /// </summary>
        private int _HistoryItemIndex;

        /// <summary>
        /// Line views in display order. The head is the oldest line, so it is the one AddLine
        /// reuses when the limit is reached.
        /// </summary>
        private Queue<Text> _Lines;

        /// <summary>
        /// _InputPrefix is looked up by OnValidate as a child of the input named "Prefix".
        /// </summary>
        private Text _LineTemplate, _InputPrefix;
        #endregion

        #region Properties
        /// <summary>
        /// Unity's overloaded bool test treats a destroyed console as missing, so a fresh scene
        /// search runs then. The result can still be null when no console exists.
        /// </summary>
        public static DeveloperConsole Instance
        {
            get
            {
                if (!__Instance)
                    __Instance = FindObjectOfType<DeveloperConsole>();
                return __Instance;
            }
        }

        /// <summary>
        /// A lazily built, inactive Text placed as the first child of the scroll content; AddLine
        /// clones it for each new line. The ContentSizeFitter makes each line's height follow its
        /// wrapped text.
        /// </summary>
        private Text LineTemplate
        {
            get
            {
                if (!_LineTemplate)
                {
                    _LineTemplate = new GameObject("Template (Line)", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
                    _LineTemplate.gameObject.SetActive(false);
                    _LineTemplate.rectTransform.SetParent(_ScrollView.content);
                    _LineTemplate.rectTransform.SetAsFirstSibling();
                    _LineTemplate.rectTransform.localScale = Vector3.one;

                    _LineTemplate.font = _FontSettings.Font ?? _LineTemplate.font;
                    _LineTemplate.fontSize = _FontSettings.Size;
                    _LineTemplate.color = _FontSettings.NormalColor;
                    _LineTemplate.gameObject.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
                return _LineTemplate;
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the registry through it.
        /// </summary>
        public static ICommand[] Commands
        {
            get { return __RegisteredCommands.ToArray(); }
        }

        /// <summary>
        /// Differs from IsActive by also requiring this component to be active and enabled. The
        /// output methods drop text while this is false.
        /// </summary>
        public bool IsVisible
        {
            get { return isActiveAndEnabled && _MainContainer.gameObject.activeInHierarchy; }
        }
        public bool IsActive
        {
            get { return _MainContainer.gameObject.activeInHierarchy; }
        }
        #endregion

        #region Methods

        #region MonoBehaviour
        /// <summary>
        /// A second console deactivates itself, so the first one stays the instance and keeps the
        /// listeners.
        /// </summary>
        private void Awake()
        {
            if (__Instance && __Instance != this)
            {
                gameObject.SetActive(false);
                return;
            }

            __Instance = this;

            _HistoryItemIndex = -1;
            _CommandsHistory = new List<string>();
            
            // onEndEdit also fires when the field loses focus; HandleCommand checks for Enter to
            // tell the two cases apart.
            _Input.onEndEdit.AddListener(HandleCommand);
            _Input.onValueChanged.AddListener((s) => { ScrollToBottom(); });
            // Text objects placed directly under the scroll content in the editor are adopted as
            // existing lines. The input field is excluded so it is never recycled as a line.
            _Lines = new Queue<Text>(_ScrollView.content.GetComponentsInChildren<Text>().Where(t => t.transform != _Input.transform && t.transform.parent == _ScrollView.content));
            if (_HideAtStartup)
                _MainContainer.gameObject.SetActive(false);
            if (_Persistent)
            {
                // Copies the parent canvas's settings so the console looks the same after moving
                // to a root canvas that can survive scene loads.
                Canvas parent = this.GetComponentInParent<Canvas>();
                if (parent)
                {
                    Canvas canvas = new GameObject("DevConsole Canvas", typeof(Canvas)).GetComponent<Canvas>();
                    canvas.renderMode = parent.renderMode;
                    canvas.pixelPerfect = parent.pixelPerfect;
                    canvas.targetDisplay = parent.targetDisplay;
                    canvas.sortingOrder = parent.sortingOrder;
                    canvas.additionalShaderChannels = parent.additionalShaderChannels;

                    CanvasScaler pScaler = parent.GetComponent<CanvasScaler>();
                    if (pScaler)
                    {
                        CanvasScaler scaler = canvas.gameObject.AddComponent<CanvasScaler>();
                        scaler.uiScaleMode = pScaler.uiScaleMode;
                        // Only the fields used by the chosen scale mode are copied.
                        switch (scaler.uiScaleMode)
                        {
                            case CanvasScaler.ScaleMode.ConstantPixelSize:
                                scaler.scaleFactor = pScaler.scaleFactor;
                                break;
                            case CanvasScaler.ScaleMode.ScaleWithScreenSize:
                                scaler.referenceResolution = pScaler.referenceResolution;
                                scaler.screenMatchMode = pScaler.screenMatchMode;
                                scaler.matchWidthOrHeight = pScaler.matchWidthOrHeight;
                                break;
                            case CanvasScaler.ScaleMode.ConstantPhysicalSize:
                                scaler.physicalUnit = pScaler.physicalUnit;
                                scaler.fallbackScreenDPI = pScaler.fallbackScreenDPI;
                                scaler.defaultSpriteDPI = pScaler.defaultSpriteDPI;
                                break;
                        }
                        scaler.referencePixelsPerUnit = pScaler.referencePixelsPerUnit;
                    }

                    // The raycaster is copied too, so pointer clicks still reach the console's UI
                    // after the move.
                    GraphicRaycaster pRaycaster = parent.gameObject.GetComponent<GraphicRaycaster>();
                    if (pRaycaster)
                    {
                        GraphicRaycaster raycaster = canvas.gameObject.AddComponent<GraphicRaycaster>();
                        raycaster.ignoreReversedGraphics = pRaycaster.ignoreReversedGraphics;
                        raycaster.blockingObjects = pRaycaster.blockingObjects;
                    }

                    canvas.gameObject.SetActive(true);

                    this.transform.SetParent(canvas.transform);
                    // The root here is the new canvas created above.
                    DontDestroyOnLoad(this.transform.root.gameObject);
                }
            }
        }
        /// <summary>
        /// Order matters. The activation key returns early so the toggle press is not also handled
        /// as history, autocomplete or refocus input.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(_ActivationKey))
            {
                SwitchActive();
                return;
            }

            // Down arrow lowers the index toward newer entries; Up arrow raises it toward older
            // ones. Each is allowed only while the index stays within -1..Count-1.
            bool keyUpHistoryRequested = Input.GetKeyDown(KeyCode.DownArrow) && _HistoryItemIndex > -1;
            bool keyDownHistoryRequested = Input.GetKeyDown(KeyCode.UpArrow) && _HistoryItemIndex < _CommandsHistory.Count - 1;
            if (keyUpHistoryRequested || keyDownHistoryRequested)
            {
                // History browsing works only while the input has focus; otherwise the press falls
                // through to the checks below.
                if (_Input.isFocused)
                {
                    int i;
                    if (keyUpHistoryRequested)
                    {
                        _HistoryItemIndex--;
                        // When the index reaches -1, the draft saved on the first Up press is
                        // restored.
                        _Input.text = _HistoryItemIndex < 0 ? _CachedCommand : _CommandsHistory[_HistoryItemIndex];
                        i = _Input.text.Length;
                        // Caret and selection anchor both go to the end, so the text is not
                        // selected.
                        _Input.caretPosition = i;
                        _Input.selectionAnchorPosition = i;
                    }
                    if (keyDownHistoryRequested)
                    {
                        // On the first step into history, the current draft is saved so Down can
                        // bring it back.
                        if (_HistoryItemIndex < 0)
                            _CachedCommand = _Input.text;

                        _HistoryItemIndex++;
                        _Input.text = _CommandsHistory[_HistoryItemIndex];
                        i = _Input.text.Length;
                        _Input.caretPosition = i;
                        _Input.selectionAnchorPosition = i;
                    }
                    // Returning here keeps the arrow press from also being treated as activity
                    // below.
                    return;
                }
            }

            if (_Input.isFocused && Input.GetKeyDown(_AutocompleteKey) && !string.IsNullOrEmpty(_Input.text))
            {
                // Case-insensitive prefix match that completes only a single match. If "he"
                // matches only "help", it becomes "help"; if "help" and "hello" are both
                // registered, nothing changes.
                var candidates = __RegisteredCommands.Where(rc => rc.Name.StartsWith(_Input.text, StringComparison.InvariantCultureIgnoreCase)).ToArray();
                if (candidates.Length == 1)
                {
                    _Input.text = candidates[0].Name;
                    _Input.MoveTextEnd(false);
                }
            }

            // Mouse button presses are excluded so clicking elsewhere does not pull focus into the
            // console.
            bool actionDetected = Input.anyKeyDown;
            actionDetected = actionDetected && !(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2));

            GameObject selectedObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

            if (actionDetected && !_Input.isFocused)
            {
                // Refocuses only when nothing is selected or the selection belongs to the console,
                // so keys aimed at other selected UI are left alone.
                if (!selectedObject || selectedObject.transform.IsChildOf(this.transform))
                {
                    _Input.ActivateInputField();
                    ScrollToBottom();
                    _Input.MoveTextEnd(false);
                }
            }
        }

        /// <summary>
        /// Runs when inspector values change. It keeps the input text and prefix in line with
        /// FontSettings. During play it also updates existing lines and the template, and destroys
        /// lines hidden by Clear.
        /// </summary>
        private void OnValidate()
        {
            if (_Input)
            {
                if (!_InputPrefix)
                {
                    Transform inputPrefix = _Input.transform.Find("Prefix");
                    _InputPrefix = inputPrefix ? inputPrefix.GetComponent<Text>() : null;
                }

                if (_Input.textComponent.font != _FontSettings.Font && _FontSettings.Font)
                    _Input.textComponent.font = _FontSettings.Font;
                if (_Input.textComponent.fontSize != _FontSettings.Size)
                    _Input.textComponent.fontSize = _FontSettings.Size;
                if (_Input.textComponent.color != _FontSettings.NormalColor)
                    _Input.textComponent.color = _FontSettings.NormalColor;

                if (_InputPrefix)
                {
                    if (_InputPrefix.font != _FontSettings.Font && _FontSettings.Font)
                        _InputPrefix.font = _FontSettings.Font;
                    if (_InputPrefix.fontSize != _FontSettings.Size)
                        _InputPrefix.fontSize = _FontSettings.Size;
                    if (_InputPrefix.color != _FontSettings.NormalColor)
                        _InputPrefix.color = _FontSettings.NormalColor;
                }
            }

            if (Application.isPlaying)
            {
                if (_Lines != null && _Lines.Count > 0)
                {
                    // Takes a snapshot because the queue is emptied and refilled in the same order
                    // below.
                    List<Text> list = _Lines.ToList();
                    _Lines.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        Text line = list[i];
                        if (!line.gameObject.activeSelf)
                        {
                            Destroy(line.gameObject);
                            // RemoveAt together with i-- keeps the loop on the element that slid
                            // into slot i.
                            list.RemoveAt(i);
                            i--;
                            continue;
                        }

                        if (line.font != _FontSettings.Font && _FontSettings.Font)
                            line.font = _FontSettings.Font;
                        if (line.fontSize != _FontSettings.Size)
                            line.fontSize = _FontSettings.Size;

                        _Lines.Enqueue(line);
                    }
                }
                if (_LineTemplate)
                {
                    if (_LineTemplate.font != _FontSettings.Font && _FontSettings.Font)
                        _LineTemplate.font = _FontSettings.Font;
                    if (_LineTemplate.fontSize != _FontSettings.Size)
                        _LineTemplate.fontSize = _FontSettings.Size;
                }
            }
        }
        #endregion

        #region In-Console Functions
        private void AddLine(string text)
        {
            AddLine(_FontSettings.NormalColor, text);
        }
        private void AddLine(string format, params object[] args)
        {
            AddLine(_FontSettings.NormalColor, format, args);
        }
        /// <summary>
        /// Core writer. While the console is hidden, nothing is written. With a limit of 32 and 32
        /// lines present, the 33rd call dequeues the oldest line, moves it to the bottom and
        /// re-enqueues it, so the count stays at 32.
        /// </summary>
        private void AddLine(Color color, string text)
        {
            if (!IsVisible) return;

            if (_Lines == null)
                _Lines = new Queue<Text>();

            Text line = null;
            if (_Lines.Count >= _LinesLimit)
            {
                line = _Lines.Dequeue();
                line.transform.SetAsLastSibling();
            }
            else
            {
                line = Instantiate(LineTemplate);
                line.transform.SetParent(_ScrollView.content);
                line.gameObject.SetActive(true);
                line.rectTransform.localScale = Vector3.one;
                line.name = "Line";
            }
            line.color = color;
            line.text = text;
            _Lines.Enqueue(line);

            // Reactivates a reused line that Clear may have hidden.
            line.gameObject.SetActive(true);

            // Keeps the input field below the newest line when it lives inside the scroll content.
            if (_Input.transform.IsChildOf(_ScrollView.content))
                _Input.transform.SetAsLastSibling();
        }
        /// <summary>
        /// The text goes through string.Format, so literal braces must be doubled or a
        /// FormatException is thrown.
        /// </summary>
        public void AddLine(Color color, string format, params object[] args)
        {
            AddLine(color, string.Format(format, args));
        }
        private void AddLines(Color color, params string[] lines)
        {
            if (!IsVisible) return;

            if (lines == null || lines.Length < 1) return;
            foreach (string line in lines)
                AddLine(color, line);
        }
        /// <summary>
        /// Adds the prefix to each line, then defers to the overload above, which also checks
        /// visibility.
        /// </summary>
        private void AddLines(Color color, string prefix, params string[] lines)
        {
            if (lines == null) return;
            AddLines(color, lines.Select(l => prefix + l).ToArray());
        }

        /// <summary>
        /// onEndEdit handler. It ignores blank text and endings without Enter this frame, such as
        /// losing focus. Otherwise it prints an empty spacer line and runs the command.
        /// </summary>
        private void HandleCommand(string cmd)
        {
            if (!IsVisible) return;
            if (string.IsNullOrEmpty(cmd)) return;
            if (cmd.Trim().Length == 0) return;

            if (_CommandsHistory == null)
                _CommandsHistory = new List<string>();

            if (!Input.GetKeyDown(KeyCode.Return) && !Input.GetKeyDown(KeyCode.KeypadEnter)) return;
            AddLine(string.Empty);
            HandleCommandExecute(cmd);
        }
        /// <summary>
        /// Shared by Enter handling and UseCommand. Steps: update history, reset browsing, parse,
        /// look up, validate, execute or report, then clear and refocus the input.
        /// </summary>
        private void HandleCommandExecute(string cmd)
        {
            // Trims an over-long list. With a limit of 32 and 35 entries, 3 entries are removed
            // starting at index 31, leaving 32.
            if (_CommandsHistory.Count > _HistoryLimit)
                _CommandsHistory.RemoveRange(_HistoryLimit - 1, _CommandsHistory.Count - _HistoryLimit);

            // A freshly typed command goes to the front. When the list is full, the last entry is
            // dropped first, so 32 entries stay 32.
            if (_HistoryItemIndex < 0)
            {
                if (_CommandsHistory.Count == _HistoryLimit)
                    _CommandsHistory.RemoveAt(_HistoryLimit - 1);
                _CommandsHistory.Insert(0, cmd);
            }
            else if (_HistoryItemIndex > 0)
            {
                // A recalled entry is replaced by the submitted text and moved to the front. Index
                // 0 is already the front, so the list is left unchanged in that case.
                _CommandsHistory.RemoveAt(_HistoryItemIndex);
                _CommandsHistory.Insert(0, cmd);
            }

            _HistoryItemIndex = -1;
            _CachedCommand = string.Empty;

            // Splits on single spaces and drops the empty pieces, so runs of spaces collapse. Both
            // callers reject blank input, so parts[0] exists.
            var parts = cmd.Trim().Split(' ').Where(s => !string.IsNullOrEmpty(s)).ToArray();
            var args = parts.Skip(1).ToArray();

            ICommand foundCommand = __RegisteredCommands.FirstOrDefault(c => c.Name.Equals(parts[0], StringComparison.InvariantCultureIgnoreCase));
            if (foundCommand != null)
            {
                if (foundCommand.ValidateArguments(args))
                {
                    // The command is echoed before Execute so that its output appears below the
                    // echo.
                    AddLine(_FontSettings.CommandColor, cmd);
                    foundCommand.Execute(args);
                }
                else
                {
                    AddLine(_FontSettings.ErrorColor, "Invalid arguments for command: [{0}]", foundCommand.Name);
                    // If a help command is registered, it runs with the failing command's name to
                    // show how to use that command.
                    if (HasCommand("help"))
                        FindCommand("help").Execute(foundCommand.Name);
                }
            }
            else
            {
                AddLine(_FontSettings.ErrorColor, "Unrecognized command: [{0}]", parts[0]);
                if (HasCommand("help"))
                    AddLine(_FontSettings.ResponseColor, "Type <color=#{0}>HELP</color> to see a list of registered commands", ColorUtility.ToHtmlStringRGB(_FontSettings.NormalColor));
            }

            // Clears and refocuses the input so the next command can be typed right away.
            _Input.text = string.Empty;
            _Input.ActivateInputField();
            ScrollToBottom();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Writes to the Unity log with a millisecond timestamp. The tag gets one color for Log,
        /// another for Warning, and a third for every other type.
        /// </summary>
        protected static void Log(LogType type, string format, params object[] data)
        {
            Debug.LogFormat("[{0:yyyy/MM/dd HH:mm:ss.fff}] <color={1}><b>DEV CONSOLE</b></color>: {2}", DateTime.Now, (type == LogType.Log ? "#22DD22" : (type == LogType.Warning ? "#FFC000" : "#CC2200")), string.Format(format, data));
        }

        private void ScrollToBottom()
        {
            StartCoroutine(ScrollToBottomHandler());
        }
        /// <summary>
        /// Waits one frame so the layout of newly added lines settles before scrolling; 0 is the
        /// bottom of the view.
        /// </summary>
        private IEnumerator ScrollToBottomHandler()
        {
            yield return null;
            _ScrollView.verticalNormalizedPosition = 0.0f;
        }

        /// <summary>
        /// Public entry point, usable from a UI button. Unlike the Enter path, it skips the
        /// visibility and key checks and prints no spacer line.
        /// </summary>
        public void UseCommand()
        {
            if (string.IsNullOrEmpty(_Input.text) || _Input.text.Trim().Length == 0) return;
            HandleCommandExecute(_Input.text);
        }
        /// <summary>
        /// Toggles based on activeSelf. On show it scrolls down, focuses the input and puts the
        /// caret at the end; on hide it releases the input.
        /// </summary>
        public void SwitchActive()
        {
            _MainContainer.gameObject.SetActive(!_MainContainer.gameObject.activeSelf);

            if (_MainContainer.gameObject.activeSelf)
            {
                ScrollToBottom();
                _Input.ActivateInputField();
                _Input.MoveTextEnd(false);
            }
            else
            {
                _Input.DeactivateInputField();
            }
        }
        /// <summary>
        /// Only hides the lines; they stay queued. AddLine shows one again when it is reused, and
        /// OnValidate during play destroys the hidden ones.
        /// </summary>
        public void Clear()
        {
            if (_Lines == null)
                _Lines = new Queue<Text>();
            foreach (Text line in _Lines)
                line.gameObject.SetActive(false);
        }
        #endregion

        #region Statics - Manipulating Command Registry
        /// <summary>
        /// Returns null when no name matches, ignoring case.
        /// </summary>
        public static ICommand FindCommand(string name)
        {
            return __RegisteredCommands.FirstOrDefault(c => c.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }
        public static bool HasCommand(string name)
        {
            if (__RegisteredCommands == null)
                __RegisteredCommands = new List<ICommand>();

            return __RegisteredCommands.Any(c => c.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Null is ignored silently. Blank names and duplicates, compared ignoring case, are logged
        /// as errors and rejected. The list is re-sorted after each addition.
        /// </summary>
        public static void Register(ICommand command)
        {
            if (__RegisteredCommands == null)
                __RegisteredCommands = new List<ICommand>();

            if (command == null) return;
            if (string.IsNullOrEmpty(command.Name) || command.Name.Trim().Length < 1)
            {
                Log(LogType.Error, "Command name can not be an empty/blank string");
                return;
            }

            if (__RegisteredCommands.Any(c => c.Name.Equals(command.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                Log(LogType.Error, "Command already registered: [{0}]", command.Name);
                return;
            }

            Log(LogType.Log, "Registering command: [{0}]", command.Name);
            __RegisteredCommands.Add(command);
            __RegisteredCommands.Sort((a, b) => string.Compare(a.Name, b.Name, true));
        }
        /// <summary>
        /// Matches names with plain Equals, which is case-sensitive, while Register compares names
        /// ignoring case.
        /// </summary>
        public static void Unregister(ICommand command)
        {
            if (__RegisteredCommands == null) return;

            ICommand cmd = __RegisteredCommands.FirstOrDefault(c => c.Name.Equals(command.Name));
            if (cmd == null) return;
            Log(LogType.Log, "Unregistering command: [{0}]", command.Name);
            __RegisteredCommands.Remove(cmd);
        }
        #endregion
        #endregion

        /// <summary>
        /// Base class for commands. It gives them static helpers that print into the current
        /// console and require a Name, descriptions, validation and execution.
        /// </summary>
        public abstract class Command<T> : ICommand
            where T : ICommand, new()
        {
            #region Helpers
            /// <summary>
            /// Normalizes CRLF to LF, splits on newlines and indents each line by two spaces.
            /// Output goes through AddLines, so nothing appears without a console or while it is
            /// hidden.
            /// </summary>
            private static void Log(Color color, string text)
            {
                if (!Instance) return;

                Instance.AddLines(color, text
                    .Replace("\r\n", "\n")
                    .Split(new char[] { '\n' })
                    .Select(s => "  " + s).ToArray());
            }
            protected static void Log(string message)
            {
                if (!Instance) return;
                Command<T>.Log(Instance._FontSettings.ResponseColor, message);
            }
            protected static void LogFormat(string format, params object[] args)
            {
                Log(string.Format(format, args));
            }

            protected static void LogError(string message)
            {
                if (!Instance) return;
                Command<T>.Log(Instance._FontSettings.ErrorColor, message);
            }
            protected static void LogErrorFormat(string format, params object[] args)
            {
                LogError(string.Format(format, args));
            }
            #endregion

            /// <summary>
            /// Shortcut to DeveloperConsole.Instance; it can be null when no console exists.
            /// </summary>
            protected static DeveloperConsole Console
            {
                get { return DeveloperConsole.Instance; }
            }

            #region Abstract
            public abstract string Description { get; }
            public abstract string Name { get; }
            public abstract string ShortDescription { get; }

            public abstract void Execute(params string[] args);
            public abstract bool ValidateArguments(params string[] args);
            #endregion
        }
    }
}
