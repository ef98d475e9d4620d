using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SOLRITRA
{
    /// <summary>
    /// Depends on RScreenManager for every visual step: activation, transition screens, raycasting
    /// and push-back. Navigation keeps two indices, primeIndex into primaryMenus and subIndex into
    /// that primary's subMenus, where subIndex -1 means the primary menu itself is showing.
    /// </summary>
    [RequireComponent(typeof(RScreenManager))]
    public class RMenuManager : MonoBehaviour
    {
        /** "Events" are actually custom Unity UnityEvent objects. 
         * They are simple to implement and serve to send messages between different scripts. **/

        [HideInInspector]
        public UnityEvent MenuSystemOpenedEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent MenuSystemClosedEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent TransitionStartedEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent TransitionEndedEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent ActiveMenuChangedEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent MenuDataChangedEvent = new UnityEvent();

        // Components for storing and maniuplating settings in the class.
        // Public now because they aren't exposed in the editor.
        // Was the cleanest way to preserve the inspector tooltips for the original variables.
        // Now all serialized variables use properties to call UnityEvents when they are modified via script.
        [Tooltip("All of the settings related to the menu order and navigation.")]
        [SerializeField]
        public MenuSettings menuSettings = new MenuSettings();
        [Tooltip("All of the settings related to input, if input handling by the menu manager has been enabled.")]
        [SerializeField]
        public InputSettings inputSettings = new InputSettings();
        [Tooltip("All of the setting related to menu transitions in the navigation system.")]
        [SerializeField]
        public TransitionSettings transitionSettings = new TransitionSettings();

        private bool _navigationEnabled = true;         // Determines whether the user can navigate away from the currently active menu.

        private bool _menuSystemActive = false;         // Whether the navigation system has been opened or closed.
        private bool _transitioning = false;            // Whether the navigation between menus is inside a transtion period.

        private AbstractRMenu _activeMenu;              // The currently active menu.

        private RScreenManager screenManager;

        private Vector2 swipeStartPos = Vector2.zero;    // Used in tracking mouse/touchscreen swipes
        private float swipeStartTime = 0;               // Used in tracking mouse/touchscreen swipes

        private ExtraRMenu currentExtra;               // Current extra menu, if the navigation system is on one.
        private int primeIndex = 0;                    // Current position in the primary menu list for navigation purposes.
        private int subIndex = -1;                     // Current position in the sub-menu list for navigation purposes.

        private List<NavigationDirections> navQueue = new List<NavigationDirections>();      // Used to queue up automatic navigation
        private bool autoNavigating = false;

        // Used for external getters/setters.
        public bool navigationEnabled
        {
            get { return _navigationEnabled; }
            set
            {
                if (value != _navigationEnabled)
                {
                    _navigationEnabled = value;
                    MenuDataChangedEvent.Invoke();
                }
            }
        }

        public bool menuSystemActive
        {
            get { return _menuSystemActive; }
            private set
            {
                if (value != _menuSystemActive)
                {
                    _menuSystemActive = value;

                    if (value) MenuSystemOpenedEvent.Invoke();
                    else MenuSystemClosedEvent.Invoke();
                }
            }
        }

        public bool transitioning
        {
            get { return _transitioning; }
            private set
            {
                if (value != _transitioning)
                {
                    _transitioning = value;

                    if (value) TransitionStartedEvent.Invoke();
                    else TransitionEndedEvent.Invoke();
                }
            }
        }

        public AbstractRMenu activeMenu
        {
            get { return _activeMenu; }
            private set
            {
                if (value != _activeMenu)
                {
                    _activeMenu = value;
                    ActiveMenuChangedEvent.Invoke();
                }
            }
        }

        // Allow a quick check to see if default menu is active.
        public bool DefaultMenuIsActive
        {
            get
            {
                if (_activeMenu && menuSettings.defaultPrimaryMenu) return _activeMenu == menuSettings.defaultPrimaryMenu;
                else return false;
            }
        }

        // Allow a quick check to see if an extra menu is active.
        public bool ExtraMenuIsActive
        {
            get
            {
                return currentExtra != null;
            }
        }

        void Awake()
        {
            // Grab the screen manager.
            screenManager = GetComponent<RScreenManager>();

            menuSettings.SetParent(this);
            inputSettings.SetParent(this);
            transitionSettings.SetParent(this);

            // Clear the primary menu list if any null entries exist.
            menuSettings.primaryMenus.RemoveAll(t => t == null);
            if(menuSettings.primaryMenus.Count == 0)
            {
                Debug.Log("At least one primary menu is required for the MenuManager component to function.");
                // Deactivating the object in Awake stops OnEnable and Update from running on an
                // empty list.
                gameObject.SetActive(false);
                return;
            }
        }
            
        void OnEnable()
        {
            // Reset some variables if the script is disabled and enabled.
            navigationEnabled = true;
            swipeStartPos = Vector2.zero;
            swipeStartTime = 0;
            primeIndex = 0;
            subIndex = -1;

            // Reset some variables if the script is disabled and enabled.
            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }

            // The setter fires TransitionEndedEvent only if a coroutine was interrupted
            // mid-transition. Disabling stops this component's coroutines, so the flags have to be
            // reset here.
            transitioning = false;
            autoNavigating = false;

            navQueue.Clear();

            // Disable all primary and sub-menus, then set the proper default.
            foreach (PrimaryRMenu p in menuSettings.primaryMenus)
            {
                p.gameObject.SetActive(false);
                foreach (SubRMenu s in p.subMenus)
                    s.gameObject.SetActive(false);
            }

            // Find a valid default menu to set active.
            PrimaryRMenu defaultMenu = null;

            // If the default menu is chosen and it is in the master list, just set it.
            if (menuSettings.defaultPrimaryMenu != null && menuSettings.primaryMenus.Contains(menuSettings.defaultPrimaryMenu))
            {
                defaultMenu = menuSettings.defaultPrimaryMenu;
            }

            // If that doesn't work, find the first active primary menu and set it as default.
            if (defaultMenu == null)
            {
                // The fallback picks the first primary menu with menuActive. If none has it, the
                // component turns itself off.
                defaultMenu = menuSettings.primaryMenus.FirstOrDefault(t => t.menuActive);
                if (defaultMenu == null)
                {
                    Debug.Log("No enabled primary menus in list.");
                    gameObject.SetActive(false);
                    return;
                }
                // The fallback is written back, so GoToDefaultMenu later uses the same menu.
                menuSettings.defaultPrimaryMenu = defaultMenu;
            }

            // Set the index variable we use for navigation.
            primeIndex = menuSettings.primaryMenus.IndexOf(defaultMenu);

            // Do the preliminary setup for present the menu through the RScreenManager
            defaultMenu.gameObject.SetActive(true);
            screenManager.SetToPrimaryScreen(defaultMenu.transform);

            // Set the default menu as the active menu.
            activeMenu = defaultMenu;

            // Open the menu stystem (transition if that setting is enabled).
            OpenMenu();
        }

        void OnDisable()
        {
            // This closes without animation, because a disabled component's coroutines cannot run
            // a close transition.
            if (menuSystemActive) CloseMenuImmediate();
        }

        void Update()
        {
            // Only detect input if it is enabled, and will result in a transition
            if (navigationEnabled && inputSettings.detectSwipes) DetectInput();
        }

        /// <summary>
        /// Opens the entire menu system, optionally starting with a transition.
        /// </summary>
        public void OpenMenu()
        {
            if (!menuSystemActive)
            {
                // menuSystemActive is set at the start of the open transition, so a second
                // OpenMenu during the fade does nothing.
                if (transitionSettings.systemOpenTransition)
                    StartCoroutine(OpenMenuTransition());
                else
                    OpenMenuImmediate();
            }
        }

        void OpenMenuImmediate()
        {
            // Just as a safety
            enabled = true;
            menuSystemActive = true;

            // Turn the controlled RScreen objects on if they are not already.
            screenManager.ActivateScreen();
        }

        /// <summary>
        /// Handles the transitioning process for opening the menu system.
        /// </summary>
        IEnumerator OpenMenuTransition()
        {
            // Just as a safety
            enabled = true;
            menuSystemActive = true;

            // Turn the raycasting off while transitioning in or out to avoid user input issues.
            transitioning = true;

            // Activate the screen with a transition based on the transition settings in the RScreenManager
            StartCoroutine(screenManager.ActivateScreenTransition(1.0f));
            // The open transition takes its timing from the screen manager. The waiting loop
            // depends on screenManager.transitioning being set before StartCoroutine returns.
            while(screenManager.transitioning)
                yield return null;

            transitioning = false;
        }

        /// <summary>
        /// Closes the entire menu system, optionally starting with a transition.
        /// </summary>
        public void CloseMenu()
        {
            if (menuSystemActive)
            {
                if (transitionSettings.systemCloseTransition)
                    StartCoroutine(CloseMenuTransition());
                else
                    CloseMenuImmediate();

                
            }
        }

        void CloseMenuImmediate()
        {
            // Turn the controlled RScreen objects off if they are not already.
            screenManager.DeactivateScreen();

            menuSystemActive = false;
            // Disabling the component stops Update and its swipe detection while the system is
            // closed.
            enabled = false;
        }

        /// <summary>
        /// Handles the transitioning process for closing the menu system.
        /// </summary>
        IEnumerator CloseMenuTransition()
        {
            // Turn the raycasting off while transitioning in or out to avoid user input issues.
            transitioning = true;

            // Deactivate the screen with a transition based on the transition settings in the RScreenManager
            StartCoroutine(screenManager.DeactivateScreenTransition(1.0f));
            while (screenManager.transitioning)
                yield return null;

            transitioning = false;

            // The active flag clears only after the fade ends, so a CloseMenu call during the fade
            // starts a second close.
            menuSystemActive = false;
            enabled = false;
        }

        #region GROUP GETTERS

        /// <summary>
        /// Gets all primary menus with matching group names.
        /// </summary>
        /// <param name="ignoreCase">If TRUE, will convert all names to upper case before checking equality.</param>
        public List<PrimaryRMenu> GetPrimaryMenus(string groupName, bool ignoreCase = false)
        {
            // The search trims whitespace and, when asked, upper-cases the name using the current
            // culture. A null groupName throws.
            string nameToCheck = ignoreCase ? groupName.Trim().ToUpper() : groupName.Trim();
            if (!ignoreCase)
                return menuSettings.primaryMenus.FindAll(t => t.groupName.Trim() == nameToCheck);
            else
                return menuSettings.primaryMenus.FindAll(t => t.groupName.Trim().ToUpper() == nameToCheck);
        }

        /// <summary>
        /// Gets all primary menus with matching group ID.
        /// </summary>
        public List<PrimaryRMenu> GetPrimaryMenus(int groupID)
        {
            return menuSettings.primaryMenus.FindAll(t => t.groupID == groupID);
        }

        /// <summary>
        /// Gets all sub-menus with matching group names.
        /// </summary>
        /// <param name="ignoreCase">If TRUE, will convert all names to upper case before checking equality.</param>
        public List<SubRMenu> GetSubMenus(string groupName, bool ignoreCase = false)
        {
            string nameToCheck = ignoreCase ? groupName.Trim().ToUpper() : groupName.Trim();

            List<SubRMenu> list = new List<SubRMenu>();
            foreach (PrimaryRMenu p in menuSettings.primaryMenus)
            {
                foreach (SubRMenu s in p.subMenus)
                {
                    if ((!ignoreCase && s.groupName.Trim() == nameToCheck) || (ignoreCase && s.groupName.Trim().ToUpper() == nameToCheck))
                    {
                        list.Add(s);
                    }
                }
            }
                return list;
        }

        /// <summary>
        /// Gets all sub-menus with matching group ID.
        /// </summary>
        public List<SubRMenu> GetSubMenus(int groupID)
        {
            List<SubRMenu> list = new List<SubRMenu>();
            foreach (PrimaryRMenu p in menuSettings.primaryMenus)
            {
                foreach (SubRMenu s in p.subMenus)
                {
                    if (s.groupID == groupID) list.Add(s);
                }
            }
            return list;
        }

        /// <summary>
        /// Gets all menus with matching group names.
        /// </summary>
        /// <param name="ignoreCase">If TRUE, will convert all names to upper case before checking equality.</param>
        public List<AbstractRMenu> GetMenus(string groupName, bool ignoreCase = false)
        {
            string nameToCheck = ignoreCase ? groupName.Trim().ToUpper() : groupName.Trim();

            List<AbstractRMenu> list = new List<AbstractRMenu>();
            foreach (PrimaryRMenu p in menuSettings.primaryMenus)
            {
                if ((!ignoreCase && p.groupName.Trim() == nameToCheck) || (ignoreCase && p.groupName.Trim().ToUpper() == nameToCheck))
                {
                    list.Add(p);
                }

                foreach (SubRMenu s in p.subMenus)
                {
                    if ((!ignoreCase && s.groupName.Trim() == nameToCheck) || (ignoreCase && s.groupName.Trim().ToUpper() == nameToCheck))
                    {
                        list.Add(s);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Gets all menus with matching group ID.
        /// </summary>
        public List<AbstractRMenu> GetMenus(int groupID)
        {
            List<AbstractRMenu> list = new List<AbstractRMenu>();
            foreach (PrimaryRMenu p in menuSettings.primaryMenus)
            {
                if (p.groupID == groupID) list.Add(p);

                foreach (SubRMenu s in p.subMenus)
                {
                    if (s.groupID == groupID) list.Add(s);
                }
            }
            return list;
        }

        #endregion

        #region GROUP SETTERS

        /// <summary>
        /// Enables or disables user navigation for a single menu.
        /// </summary>
        /// <param name="active">Set to active?</param>
        public void SetMenuState(bool active, AbstractRMenu menu)
        {
            // The event fires only when the state really changes, and only while the component is
            // running. Changes made during Awake or while disabled do not notify listeners.
            if (menu.menuActive != active)
            {
                menu.SetMenuState(active);
                if(this.isActiveAndEnabled) MenuDataChangedEvent.Invoke();
            }
        }

        /// <summary>
        /// Enables or disables user navigation for every menu in the input list.
        /// </summary>
        /// <param name="active">Set to active?</param>
        public void SetMenuStates(bool active, List<AbstractRMenu> menuList)
        {
            bool changed = false;
            foreach (AbstractRMenu p in menuList)
            {
                if (p.menuActive != active)
                {
                    changed = true;
                    p.SetMenuState(active);
                }
            }
            // A single event is raised for the whole batch, not one per menu.
            if(changed && this.isActiveAndEnabled) MenuDataChangedEvent.Invoke();
        }

        /// <summary>
        /// Enables or disables user navigation for all menus in a specified group.
        /// </summary>
        /// <param name="active">Set to active?</param>
        /// <param name="name">Group name.</param>
        public void SetMenuStates(bool active, string name, bool ignoreCase = false)
        {
            bool changed = false;
            // Trimming and optional upper-casing are applied to both sides, so "  Opts" matches
            // "opts" when ignoreCase is true.
            name = name.Trim();
            if (ignoreCase) name = name.ToUpper();

            foreach (PrimaryRMenu p in menuSettings.primaryMenus)
            {
                string foundName = p.groupName.Trim();
                if (ignoreCase) foundName = foundName.ToUpper();
                if (foundName == name)
                {
                    if (p.menuActive != active)
                    {
                        changed = true;
                        p.SetMenuState(active);
                    }
                }

                foreach (SubRMenu s in p.subMenus)
                {
                    foundName = s.groupName.Trim();
                    if (ignoreCase) foundName = foundName.ToUpper();
                    if (foundName == name)
                    {
                        if (s.menuActive != active)
                        {
                            changed = true;
                            s.SetMenuState(active);
                        }
                    }
                }
            }
            if(changed && this.isActiveAndEnabled) MenuDataChangedEvent.Invoke();
        }

        /// <summary>
        /// Enables or disables user navigation for all menus in a specified group.
        /// </summary>
        /// <param name="active">Set to active?</param>
        /// <param name="id">Group ID.</param>
        public void SetMenuStates(bool active, int id)
        {
            bool changed = false;
            foreach (PrimaryRMenu p in menuSettings.primaryMenus)
            {
                if (p.groupID == id)
                {
                    if (p.menuActive != active)
                    {
                        changed = true;
                        p.SetMenuState(active);
                    }
                }

                foreach (SubRMenu s in p.subMenus)
                {
                    if (s.groupID == id)
                    {
                        if (s.menuActive != active)
                        {
                            changed = true;
                            s.SetMenuState(active);
                        }
                    }
                }
            }
            if (changed && this.isActiveAndEnabled) MenuDataChangedEvent.Invoke();
        }

        #endregion

        #region TRANSITIONS

        /// <summary>
        /// Moves one menu in the navigation path in the specified direction.
        /// </summary>
        /// <param name="direction">The direction to move.</param>
        public void MoveInDirection(ScreenDirections direction)
        {
            if (!autoNavigating)
            {
                // The queue is capped at navigationQueue, which ranges 0 to 4. With a cap of 0
                // nothing is ever added, so swipes do nothing.
                if(navQueue.Count < transitionSettings.navigationQueue)
                {
                    navQueue.Add(RHelperFunctions.DirectionToNavigation(menuSettings.menuOrientation, direction));    
                }
                // A coroutine starts only when none is running. Otherwise the running
                // TransitionToNextMenu picks up the new entry in its while loop.
                if(!transitioning && navQueue.Count > 0)
                {
                    // Passing None makes TransitionToNextMenu fall back to the inspector defaults
                    // for the kind of menu being moved to.
                    StartCoroutine(TransitionToNextMenu(new RTransitionOptions(TransitionTypes.None, 1.0f)));
                }
            }
        }

        /// <summary>
        /// Checks if it is possible to move in the menu system in the given direction.
        /// </summary>
        /// <param name="direction">The direction to check.</param>
        public bool CanNavigateInDirection(ScreenDirections direction)
        {
            NavigationDirections navDirection = RHelperFunctions.DirectionToNavigation(menuSettings.menuOrientation, direction);

            // First check if an extra menu is currently active.
            // If it is, only return true if the given direction is a match for the menu type, going "home".
            if (currentExtra != null)
            {
                // If the menu can't be returned to with the user input, return false always.
                if (!currentExtra.canUseInputToReturn)
                    return false;

                // Get the opposite direction of what the extra menu lead with, based on whether the current menu is a primary or sub-menu.
                NavigationDirections returnDirection = NavigationDirections.Alt;
                if (activeMenu is SubRMenu)
                    returnDirection = NavigationDirections.Main;

                // Since there can only be one navigation direction, the opposite direction of the extra menu is just the main direction
                // of whichever menu type it is, plus the appropriate forward or back designation based on the transition direction.
                    if (currentExtra.transitionDirection == ExtraRMenu.Direction.Forward)
                        returnDirection = returnDirection & (~NavigationDirections.Forward);
                    else
                        returnDirection = returnDirection & (~NavigationDirections.Back);

                // If the current menu was reached via the main path, it will take the user to the first menu in the SUB path, and vice-versa.
                if (navDirection == returnDirection) return true;
                else return false;

                // If the user is trying to get back to the major or minor menu path, they can't, because the extra menu just holds its own history.
                // The user must navigate away from the extra menu first.
            }

            // Now that we know there are no extra menus, and using the MenuOrientation to get a current direction, move the menu in that direction
            #region PRIMARY DIRECTIONS
            if ((NavigationDirections.Main & navDirection) == navDirection)
            {
                // If the user is in the sub menu path and trying to get to a primary menu, return false.
                if (!menuSettings.subToNextPrimary && activeMenu is SubRMenu)
                    return false;
                // If there is only one primary menu, return false.
                if (menuSettings.primaryMenus.Count == 1)
                    return false;

                if (navDirection == NavigationDirections.MainForward)
                {
                    // This is a circular scan from the next index that stops on returning to
                    // primeIndex. Without wrapping it breaks at the end of the list. Only menus
                    // with menuActive count as targets.
                    for (int i = primeIndex + 1; i != primeIndex; i++)
                    {
                        if (i == menuSettings.primaryMenus.Count)
                        {
                            if (menuSettings.primaryMenuWrap) i = 0;
                            else break;
                        }
                        if (menuSettings.primaryMenus[i].menuActive)
                        {
                            return true;
                        }
                    }
                    return false;
                }

                // This is the mirror backward scan. Index -1 either wraps to the last menu or ends
                // the search.
                for (int i = primeIndex - 1; i != primeIndex; i--)
                {
                    if (i == -1)
                    {
                        if (menuSettings.primaryMenuWrap) i = menuSettings.primaryMenus.Count - 1;
                        else break;
                    }
                    if (menuSettings.primaryMenus[i].menuActive)
                    {
                        return true;
                    }
                }
                return false;
            }
            #endregion
            #region SUB DIRECTIONS
            else // Must be secondary menu directions
            {
                //If there are no secondary menus for the current primary menu, return false.
                if (menuSettings.primaryMenus[primeIndex].subMenus.Count == 0)
                    return false;

                if (navDirection == NavigationDirections.AltForward)
                {
                    // In the sub path, -1 is a real stop that stands for the primary menu.
                    // Wrapping forward past the last sub-menu lands on -1 first, and that stop
                    // always counts as reachable whether or not the primary is active.
                    for (int i = subIndex + 1; i != subIndex; i++)
                    {
                        if (i == menuSettings.primaryMenus[primeIndex].subMenus.Count)
                        {
                            if (menuSettings.subMenuWrap) i = -1;
                            else return false;
                        }
                        if (i == -1 || menuSettings.primaryMenus[primeIndex].subMenus[i].menuActive)
                        {
                            return true;
                        }
                    }
                    return false;
                }

                // Going backward, -1 is the primary stop, and -2 is the point where the scan wraps
                // to the last sub-menu. For example, with 3 sub-menus and subIndex 0, the scan
                // visits -1 and returns true at once.
                for (int i = subIndex - 1; i != subIndex; i--)
                {
                    if (i == -2)
                    {
                        if (menuSettings.subMenuWrap) i = menuSettings.primaryMenus[primeIndex].subMenus.Count - 1;
                        else return false;
                    }
                    if (i == -1 || menuSettings.primaryMenus[primeIndex].subMenus[i].menuActive)
                    {
                        return true;
                    }
                }
                return false;
            }
            #endregion
        }


        /// <summary>
        /// Immediately move to the primary menu in the current navigation path.
        /// </summary>
        /// <param name="skipTransition">Force immediate movement.</param>
        public void GoToPrimaryMenu(bool skipTransition = false)
        {
            if(!transitioning)
            {
                // Only move if the current menu is in the SubRMenu list and there are no extra menus open.
                if (activeMenu is SubRMenu && currentExtra == null)
                {
                    // Skipping passes None as the type, which ScreenTransition receives directly.
                    // This overload never replaces None with the defaults.
                    if (skipTransition)
                        StartCoroutine(TransitionToMenu(menuSettings.primaryMenus[primeIndex], new RTransitionOptions(TransitionTypes.None, 1.0f)));
                    else
                        StartCoroutine(TransitionToMenu(menuSettings.primaryMenus[primeIndex]));
                }
            }
        }

        /// <summary>
        /// Immediately move to the default primary menu, or the first primary in the list if no default is set.
        /// </summary>
        /// <param name="skipTransition">Force immediate movement.</param>
        public void GoToDefaultMenu(bool skipTransition = false)
        {
            if(!transitioning)
            {
                // A null default falls back to index 0 even if that menu is inactive. This path
                // searches with inactive menus included.
                PrimaryRMenu defaultMenu = (menuSettings.defaultPrimaryMenu != null) ? menuSettings.defaultPrimaryMenu : menuSettings.primaryMenus[0];

                if (skipTransition)
                    StartCoroutine(TransitionToMenu(defaultMenu, new RTransitionOptions(TransitionTypes.None, 1.0f)));
                else
                    StartCoroutine(TransitionToMenu(defaultMenu));
                
            }
        }

        /// <summary>
        /// Immediately move to the input menu.
        /// </summary>
        /// <param name="menu">The menu to move to.</param>
        public void GoToMenu(AbstractRMenu menu)
        {
            if (!transitioning)
            {
                StartCoroutine(TransitionToMenu(menu));
            }
        }

        /// <summary>
        /// Immediately move to the input menu with the given transition options.
        /// </summary>
        /// <param name="menu">The menu to move to.</param>
        public void GoToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions)
        {
            if (!transitioning)
            {
                StartCoroutine(TransitionToMenu(menu, transitionOptions));
            }
        }

        /// <summary>
        /// Immediately move to the input menu with the given transition options and direction.
        /// </summary>
        /// <param name="menu">The menu to move to.</param>
        /// <param name="transitionOptions">The transition settings to use for the movement.</param>
        /// <param name="direction">The direction to use for the movement.</param>
        public void GoToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions, ScreenDirections direction)
        {
            if (!transitioning)
            {
                StartCoroutine(TransitionToMenu(menu, transitionOptions, direction));
            }
        }

        /// <summary>
        /// Attempts to navigate to a menu via the menu system.
        /// </summary>
        /// <param name="menu">The menu to navigate to.</param>
        /// <param name="transitionOptions">The transition settings to use for the movement.</param>
        public bool NavigateToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions)
        {
            if (!CanNavigateToMenu(menu))
                return false;

            int toPrimeIndex = -1;
            int toSubIndex = -1;
            bool menuFound = FindMenuInNavigationSystem(menu, false, out toPrimeIndex, out toSubIndex);

            if(menuFound)
            {
                // The queue-built path first climbs out of the current sub path to -1, then moves
                // along primaries, then descends into the target's sub path. These three stages
                // must be queued in this order.
                if(activeMenu is SubRMenu && toPrimeIndex != primeIndex)
                {
                    // This is measured in the current primary's sub list.
                    int subDistance = SubMenuDistance(primeIndex, subIndex, -1);
                    NavigationDirections subDir = NavigationDirections.AltForward;

                    if (subDistance < 0) subDir = NavigationDirections.AltBack;

                    for(int i = 0; i < Mathf.Abs(subDistance); i++)
                    {
                        navQueue.Add(subDir);
                    }
                }

                if(toPrimeIndex != primeIndex)
                {
                    int primeDistance = PrimeMenuDistance(primeIndex, toPrimeIndex, true);
                    NavigationDirections primeDir = NavigationDirections.MainForward;

                    if (primeDistance < 0) primeDir = NavigationDirections.MainBack;

                    for(int i = 0; i < Mathf.Abs(primeDistance); i++)
                    {
                        navQueue.Add(primeDir);
                    }
                }

                if(toSubIndex != -1 || toPrimeIndex == primeIndex)
                {
                    // When the target shares the current primary, the descent starts from the
                    // present subIndex. Otherwise the earlier stages have already left the path at
                    // -1.
                    int subDistance = toPrimeIndex == primeIndex ? subIndex : -1;
                    // The count is taken over the target primary's sub list.
                    subDistance = SubMenuDistance(toPrimeIndex, subDistance, toSubIndex);
                    NavigationDirections subDir = NavigationDirections.AltForward;

                    if (subDistance < 0) subDir = NavigationDirections.AltBack;

                    for (int i = 0; i < Mathf.Abs(subDistance); i++)
                    {
                        navQueue.Add(subDir);
                    }
                }

                if (navQueue.Count > 0)
                {
                    // autoNavigating blocks MoveInDirection until the queued path is finished.
                    autoNavigating = true;
                    StartCoroutine(TransitionToNextMenu(transitionOptions));
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Opens the input extra menu immediately.
        /// </summary>
        /// <param name="menu">The extra menu to open.</param>
        public void OpenExtraMenu(ExtraRMenu menu)
        {
            if (!transitioning)
            {
                StartCoroutine(ExtraMenuTransitions(menu));
            }
        }

        /// <summary>
        /// Closes the extra menu immediately.
        /// </summary>
        public void CloseExtraMenu()
        {
            if (!transitioning)
            {
                StartCoroutine(ExtraMenuTransitions());
            }
        }

        /// <summary>
        /// Function to check which new menu will be opened based on the input direction.
        /// </summary>
        AbstractRMenu GetNextMenu(NavigationDirections direction, ref int nextPrimaryIndex, ref int nextSubIndex)
        {
            // Assume we are staying at the current menu.
            nextPrimaryIndex = primeIndex;
            nextSubIndex = subIndex;

            // First check if an extra menu is currently active.
            // If it is, only return true if the given direction is a match for the menu type, going "home".
            if (currentExtra != null)
            {
                // If the menu can't be returned to with the user input, return false always.
                if (!currentExtra.canUseInputToReturn)
                    return null;

                // Get the opposite direction of what the extra menu lead with, based on whether the current menu is a primary or sub-menu.
                NavigationDirections returnDirection = NavigationDirections.Alt;
                if (activeMenu is SubRMenu)
                    returnDirection = NavigationDirections.Main;

                // Since there can only be one navigation direction, the opposite direction of the extra menu is just the main direction
                // of whichever menu type it is, plus the appropriate forward or back designation based on the transition direction.
                if (currentExtra.transitionDirection == ExtraRMenu.Direction.Forward)
                    returnDirection = returnDirection & (~NavigationDirections.Forward);
                else
                    returnDirection = returnDirection & (~NavigationDirections.Back);

                // If the current menu was reached via the main path, it will take the user to the first menu in the SUB path, and vice-versa.
                if (direction == returnDirection)
                {
                    nextPrimaryIndex = primeIndex;
                    nextSubIndex = subIndex;
                    return activeMenu;
                }
                else
                {
                    return null;
                }

                // If the user is trying to get back to the major or minor menu path, they can't, because the extra menu just holds its own history.
                // The user must navigate away from the extra menu first.
            }

            // Now that we know there are no extra menus, and using the MenuOrientation to get a current direction, move the menu in that direction
            #region PRIMARY DIRECTIONS
            if ((NavigationDirections.Main & direction) == direction)
            {
                // If the user is in the sub menu path and trying to get to a primary menu, return false.
                if (!menuSettings.subToNextPrimary && activeMenu is SubRMenu)
                    return null;
                // If there is only one primary menu, return false.
                if (menuSettings.primaryMenus.Count == 1)
                    return null;

                // No matter what, reset the nextSubIndex to -1, going to the top of the sub-menu path for the new primary.
                nextSubIndex = -1;

                if (direction == NavigationDirections.MainForward)
                {
                    for (int i = primeIndex + 1; i != primeIndex; i++)
                    {
                        if (i == menuSettings.primaryMenus.Count)
                        {
                            if (menuSettings.primaryMenuWrap) i = 0;
                            else break;
                        }
                        if (menuSettings.primaryMenus[i].menuActive)
                        {
                            nextPrimaryIndex = i;
                            return menuSettings.primaryMenus[i];
                        }
                    }
                    return null;
                }

                for (int i = primeIndex - 1; i != primeIndex; i--)
                {
                    if (i == -1)
                    {
                        if (menuSettings.primaryMenuWrap) i = menuSettings.primaryMenus.Count - 1;
                        else break;
                    }
                    if (menuSettings.primaryMenus[i].menuActive)
                    {
                        nextPrimaryIndex = i;
                        return menuSettings.primaryMenus[i];
                    }
                }
                return null;
            }
            #endregion
            #region SUB DIRECTIONS
            else // Must be secondary menu directions
            {
                //If there are no secondary menus for the current primary menu, return false.
                if (menuSettings.primaryMenus[primeIndex].subMenus.Count == 0)
                    return null;

                if (direction == NavigationDirections.AltForward)
                {
                    for (int i = subIndex + 1; i != subIndex; i++)
                    {
                        if (i == menuSettings.primaryMenus[primeIndex].subMenus.Count)
                        {
                            if (menuSettings.subMenuWrap) i = -1;
                            else break;
                        }
                        // The -1 stop returns the primary menu without checking its menuActive, so
                        // a user can always back out of the sub path to it.
                        if (i == -1)
                        {
                            nextSubIndex = i;
                            return menuSettings.primaryMenus[primeIndex];
                        }
                        if (menuSettings.primaryMenus[primeIndex].subMenus[i].menuActive)
                        {
                            nextSubIndex = i;
                            return menuSettings.primaryMenus[primeIndex].subMenus[i];
                        }
                    }
                    return null;
                }

                for (int i = subIndex - 1; i != subIndex; i--)
                {
                    if (i == -2)
                    {
                        if (menuSettings.subMenuWrap) i = menuSettings.primaryMenus[primeIndex].subMenus.Count - 1;
                        else break;
                    }
                    if (i == -1)
                    {
                        nextSubIndex = i;
                        return menuSettings.primaryMenus[primeIndex];
                    }
                    if (menuSettings.primaryMenus[primeIndex].subMenus[i].menuActive)
                    {
                        nextSubIndex = i;
                        return menuSettings.primaryMenus[primeIndex].subMenus[i];
                    }
                }
                return null;
            }
            #endregion
        }


        /// <summary>
        /// Transitions directly from the current menu to the next, intermittently pausing to check for cached inputs.
        /// </summary>
        /// <param name="transitionOptions">The transition options to use. If the type is None, the default settings from the inspector are used instead.</param>
        IEnumerator TransitionToNextMenu(RTransitionOptions transitionOptions)
        {
            // Each pass consumes one queued direction. MoveInDirection may append more while this
            // coroutine is yielding, so the loop keeps running until the queue drains, and a
            // single coroutine serves a burst of swipes.
            RTransitionOptions requestedOptions = transitionOptions;
            while (navQueue.Count > 0)
            {
                // All the persistent index data must be preserved until the transition is completed
                int nextPrimeIndex = primeIndex;
                int nextSubIndex = subIndex;

                // Get the correct new primary menu from the input direction
                AbstractRMenu nextMenu = GetNextMenu(navQueue[0], ref nextPrimeIndex, ref nextSubIndex);

                // A null result means the head direction leads nowhere, for example a non-wrapping
                // end or a blocked sub-to-primary move. The whole queue is then dropped, because
                // later steps were computed relative to a position that will not be reached.
                if (nextMenu != null)
                {
                    // Turn the raycasting off while transitioning in or out to avoid user input issues.
                    transitioning = true;
                    screenManager.DisableRaycasting();

                    // Use default transition options based on whether the next menu is primary or sub-menu, in addition to the current menu type.
                    transitionOptions = requestedOptions;
                    if(transitionOptions.transitionType == TransitionTypes.None && !transitionSettings.skipNavTransitions)
                    {
                       // With an extra open, the only possible step is the return move, so the
                       // extra options apply to it as well.
                       if(currentExtra != null)
                        {
                            transitionOptions = transitionSettings.extraMenuTransitionOptions;
                        }
                        else if(nextMenu is SubRMenu || (activeMenu is SubRMenu && nextMenu == menuSettings.primaryMenus[primeIndex]))
                        {
                            transitionOptions = transitionSettings.subMenuTransitionOptions;
                        }
                        else
                        {
                            transitionOptions = transitionSettings.primaryMenuTransitionOptions;
                        }
                    }

                    // Push-back happens before every step, but the screen is returned forward only
                    // once after the loop. Any change to this pairing has to keep one
                    // ReturnScreenForward for the whole run.
                    if (transitionSettings.pushBackWhileNavigating && transitionOptions.transitionType != TransitionTypes.None)
                    {
                        yield return StartCoroutine(screenManager.PushScreenBack());
                    }

                    screenManager.SetToTransitionScreen(nextMenu.transform);
                    nextMenu.gameObject.SetActive(true);

                    // The direction is read from navQueue[0] before RemoveAt. The entry must stay
                    // in the queue until the indices are committed, so other code sees the step as
                    // still pending.
                    yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions, RHelperFunctions.NavigationToDirection(menuSettings.menuOrientation, navQueue[0])));

                    // Reset the current RMenu objects. If we have an extra open, we just close that because we were alredy preserving the active menu.
                    // This is why we track currentExtra vs just checking if extramenu is active on the active RMenu.
                    if (currentExtra != null)
                    {
                        // An open extra replaced the visible menu but kept activeMenu. Here the
                        // extra is hidden instead, because activeMenu was hidden when the extra
                        // opened.
                        currentExtra.gameObject.SetActive(false);
                        currentExtra = null;
                    }
                    else
                    {
                        activeMenu.gameObject.SetActive(false);
                    }

                    // Indices are committed only after the animation finishes. During the
                    // transition, CanNavigateInDirection and GetNextMenu still work from the old
                    // position.
                    primeIndex = nextPrimeIndex;
                    subIndex = nextSubIndex;
                    screenManager.SetToPrimaryScreen(nextMenu.transform);
                    activeMenu = nextMenu;
                    navQueue.RemoveAt(0);
                }
                else
                {
                    navQueue.Clear();
                }
            }
            // Raycasting and the transitioning flag are restored here even when the queue was
            // cleared without a move. In that case DisableRaycasting was never called, so
            // EnableRaycasting runs without a matching disable.
            if (transitionSettings.pushBackWhileNavigating)
            {
                yield return StartCoroutine(screenManager.ReturnScreenForward());
            }
            screenManager.EnableRaycasting();
            transitioning = false;
            // Clearing autoNavigating last re-opens MoveInDirection. It was closed by
            // NavigateToMenu so that user swipes could not append to a computed path.
            autoNavigating = false;
        }

        /// <summary>
        /// Handles the transitioning process for transitioning to a menu with the SCREEN SETTINGS.
        /// </summary>
        /// <param name="menu">The menu to move to.</param>
        IEnumerator TransitionToMenu(AbstractRMenu menu)
        {
            // Both guards return without setting transitioning, so a null or already active target
            // leaves no state changed.
            if(menu == null || menu == activeMenu)
                yield break;

            int toPrimeIndex = -1;
            int toSubIndex = -1;

            // The search includes inactive menus, so a direct jump may reach menus that swipe
            // navigation skips.
            if (!FindMenuInNavigationSystem(menu, true, out toPrimeIndex, out toSubIndex))
                yield break;

            // Turn the raycasting off while transitioning in or out to avoid user input issues.
            transitioning = true;
            screenManager.DisableRaycasting();

            // With skipNavTransitions on, None remains, and the direction stays Right without
            // calculation because it is not used.
            RTransitionOptions userTransitionOptions = new RTransitionOptions(TransitionTypes.None, 1.0f);
            ScreenDirections direction = ScreenDirections.Right;

            // First check whether we are skipping transitions, then use default transition options based on whether the next menu is primary or sub-menu, in addition to the current menu type.
            if (!transitionSettings.skipNavTransitions)
            {
                // A sub-to-own-primary move uses the sub defaults, matching the rule used for
                // queued steps.
                if (menu is SubRMenu || (activeMenu is SubRMenu && menu == menuSettings.primaryMenus[primeIndex]))
                {
                    userTransitionOptions = transitionSettings.subMenuTransitionOptions;
                }
                else
                {
                    userTransitionOptions = transitionSettings.primaryMenuTransitionOptions;
                }
            }

            if(userTransitionOptions.transitionType != TransitionTypes.None)
            {
                direction = CalculateBestDirection(menu, toPrimeIndex, toSubIndex);
            }

            screenManager.SetToTransitionScreen(menu.transform);
            menu.gameObject.SetActive(true);

            yield return StartCoroutine(screenManager.ScreenTransition(userTransitionOptions, direction));

            // Reset the current RMenu objects. If we have an extra open, we just close that because we were alredy preserving the active menu.
            // This is why we track currentExtra vs just checking if extramenu is active on the active RMenu.
            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }
            else
            {
                activeMenu.gameObject.SetActive(false);
            }

            primeIndex = toPrimeIndex;
            subIndex = toSubIndex;
            screenManager.SetToPrimaryScreen(menu.transform);
            screenManager.EnableRaycasting();
            activeMenu = menu;
            transitioning = false;
        }

        /// <summary>
        /// Handles the transitioning process for transitioning to a menu with the CUSTOM INPUT SETTINGS.
        /// </summary>
        /// <param name="menu">The menu to move to.</param>
        /// <param name="transitionOptions">The transition options to use on the screen.</param>
        IEnumerator TransitionToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions)
        {
            if (menu == null || menu == activeMenu)
                yield break;

            int toPrimeIndex = -1;
            int toSubIndex = -1;

            if (!FindMenuInNavigationSystem(menu, true, out toPrimeIndex, out toSubIndex))
                yield break;

            // Turn the raycasting off while transitioning in or out to avoid user input issues.
            transitioning = true;
            screenManager.DisableRaycasting();

            ScreenDirections direction = ScreenDirections.Right;

            if(transitionOptions.transitionType != TransitionTypes.None)
            {
                direction = CalculateBestDirection(menu, toPrimeIndex, toSubIndex);
            }

            screenManager.SetToTransitionScreen(menu.transform);
            menu.gameObject.SetActive(true);

            yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions, direction));

            // Reset the current RMenu objects. If we have an extra open, we just close that because we were alredy preserving the active menu.
            // This is why we track currentExtra vs just checking if extramenu is active on the active RMenu.
            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }
            else
            {
                activeMenu.gameObject.SetActive(false);
            }

            primeIndex = toPrimeIndex;
            subIndex = toSubIndex;
            screenManager.SetToPrimaryScreen(menu.transform);
            screenManager.EnableRaycasting();
            activeMenu = menu;
            transitioning = false;
        }

        /// <summary>
        /// Handles the transitioning process for transitioning to a menu with the CUSTOM INPUT SETTINGS and DIRECTION.
        /// </summary>
        /// <param name="menu">The menu to move to.</param>
        /// <param name="transitionOptions">The transition options to use on the screen.</param>
        /// <param name="direction">The movement direction to use on the screen.</param>
        IEnumerator TransitionToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions, ScreenDirections direction)
        {
            // The caller's direction is used as given. CalculateBestDirection is never consulted
            // here.
            if (menu == null || menu == activeMenu)
                yield break;

            int toPrimeIndex = -1;
            int toSubIndex = -1;

            if (!FindMenuInNavigationSystem(menu, true, out toPrimeIndex, out toSubIndex))
                yield break;

            // Turn the raycasting off while transitioning in or out to avoid user input issues.
            transitioning = true;
            screenManager.DisableRaycasting();

            screenManager.SetToTransitionScreen(menu.transform);
            menu.gameObject.SetActive(true);

            yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions, direction));

            // Reset the current RMenu objects. If we have an extra open, we just close that because we were alredy preserving the active menu.
            // This is why we track currentExtra vs just checking if extramenu is active on the active RMenu.
            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }
            else
            {
                activeMenu.gameObject.SetActive(false);
            }

            primeIndex = toPrimeIndex;
            subIndex = toSubIndex;
            screenManager.SetToPrimaryScreen(menu.transform);
            screenManager.EnableRaycasting();
            activeMenu = menu;
            transitioning = false;
        }

        /// <summary>
        /// Handles the transitioning process for transitioning to a menu from an extra menu.
        /// </summary>
        /// <param name="menu">The menu to open. If null, will move back to the main menu.</param>
        IEnumerator ExtraMenuTransitions(ExtraRMenu menu = null)
        {
            // If we're trying to close the extra menu, but the current extra menu is already null, ignore the input.
            if ((menu == null && currentExtra == null))
            {
                yield break;
            }

            // Turn the raycasting off while transitioning in or out to avoid user input issues.
            transitioning = true;
            screenManager.DisableRaycasting();

            // Determine which direction to move in.
            RTransitionOptions finalOptions = transitionSettings.skipNavTransitions ? new RTransitionOptions(TransitionTypes.None, 1.0f) : transitionSettings.extraMenuTransitionOptions;
            NavigationDirections direction = NavigationDirections.Alt;

            // First use the MenuOrientation and the menu's parent to get whether a "Main" or "Alternate" direction is required,
            // and then flip it by noting that we are backing out of the extra menu, not trying to go further.
            if (activeMenu is SubRMenu)
            {
                direction = NavigationDirections.Main;
            }

            // On close, the exit direction removes the bits opposite to those removed on open. For
            // example, an Up extra opens with Back bits removed and closes with Forward bits
            // removed, so the two animations mirror each other.
            if (menu == null)
            {
                if (currentExtra.transitionDirection == ExtraRMenu.Direction.Forward)
                    direction = direction & (~NavigationDirections.Forward);
                else
                    direction = direction & (~NavigationDirections.Back);

                // If we are backing out, reopen the parent primary or sub-menu that was previously open
                screenManager.SetToTransitionScreen(activeMenu.transform);
                activeMenu.gameObject.SetActive(true);
            }
            else
            {
                // Move in the direction of the stored extra enu settings
                if (menu.transitionDirection == ExtraRMenu.Direction.Forward)
                    direction = direction & (~NavigationDirections.Back);
                else
                    direction = direction & (~NavigationDirections.Forward);

                screenManager.SetToTransitionScreen(menu.transform);
                menu.gameObject.SetActive(true);
            }

            yield return StartCoroutine(screenManager.ScreenTransition(finalOptions, RHelperFunctions.NavigationToDirection(menuSettings.menuOrientation, direction)));

            // Reset the current RMenu and RExtraMenu objects. 
            // If we're backing out, get rid of the extra menu and go back to the prepared primary or sub-menu.
            // Otherwise set the current menu to the parent, and the extra screen to the new extra menu.
            if (menu == null)
            {
                currentExtra.gameObject.SetActive(false);
                screenManager.SetToPrimaryScreen(activeMenu.transform);
                currentExtra = null;
            }
            else
            {
                // If there is already an extra menu open, get rid of it and open the new one, but don't change the active menu.
                if (currentExtra != null)
                {
                    currentExtra.gameObject.SetActive(false);
                }
                else
                {
                    activeMenu.gameObject.SetActive(false);
                }

                screenManager.SetToPrimaryScreen(menu.transform);
                currentExtra = menu;
            }

            // The event is invoked directly because activeMenu itself does not change, so its
            // setter would not raise it.
            ActiveMenuChangedEvent.Invoke();

            screenManager.EnableRaycasting();
            transitioning = false;
        }
        #endregion

        #region NAVIGATION HELPERS

        /// <summary>
        /// Searches the navigation system for a match to the given menu.
        /// </summary>
        bool FindMenuInNavigationSystem(AbstractRMenu menu, bool includeInactive)
        {
            if (menu == null)
                return false;

            // Primary menus are matched only against the primary list and others only against sub
            // lists, so a menu never matches at the wrong level.
            bool isPrimaryMenu = menu is PrimaryRMenu;

            for (int p = 0; p < menuSettings.primaryMenus.Count; p++)
            {
                if (!includeInactive && !menuSettings.primaryMenus[p].menuActive)
                    continue;

                if (isPrimaryMenu)
                {
                    if (menu == menuSettings.primaryMenus[p]) return true;
                }
                else
                {
                    for (int s = 0; s < menuSettings.primaryMenus[p].subMenus.Count; s++)
                    {
                        if (!includeInactive && !menuSettings.primaryMenus[p].subMenus[s].menuActive)
                            continue;

                        if (menu == menuSettings.primaryMenus[p].subMenus[s]) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Searches the navigation system for a match to the given menu, returns the primary and sub-indices of the menu.
        /// </summary>
        bool FindMenuInNavigationSystem(AbstractRMenu menu, bool includeInactive, out int primaryIndex, out int subIndex)
        {
            // Both outputs are -1 on failure. For a primary menu, subIndex stays -1, matching the
            // convention that -1 means the primary is showing.
            primaryIndex = -1;
            subIndex = -1;

            if (menu == null)
                return false;

            bool isPrimaryMenu = menu is PrimaryRMenu;

            for (int p = 0; p < menuSettings.primaryMenus.Count; p++)
            {
                if(!includeInactive && !menuSettings.primaryMenus[p].menuActive)
                    continue;

                if (isPrimaryMenu)
                {
                    if (menu == menuSettings.primaryMenus[p])
                    {
                        primaryIndex = p;
                        return true;
                    }
                }
                else
                {
                    for (int s = 0; s < menuSettings.primaryMenus[p].subMenus.Count; s++)
                    {
                        if (!includeInactive && !menuSettings.primaryMenus[p].subMenus[s].menuActive)
                            continue;

                        if (menu == menuSettings.primaryMenus[p].subMenus[s])
                        {
                            primaryIndex = p;
                            subIndex = s;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if the menu object exists and belongs to the navigation system to queue navigation to it.
        /// </summary>
        bool CanNavigateToMenu(AbstractRMenu menu)
        {
            // Ignore it if we're transitioning.
            if(transitioning) return false;

            // If the result is our current menu, just return.
            if (activeMenu == menu)
                return false;

            // If the given menu is inactive, ignore the reqeust.
            if (!menu.menuActive)
                return false;

            // Ignore the request if there is an extra menu currently open.
            // If the given menu matches our current menu, this was checked before.
            if (currentExtra != null)
                return false;

           if(FindMenuInNavigationSystem(menu, false))
            {
                return true;
            }
                return false;
        }

        /// <summary>
        /// Calculates the best direction to transition in when directly opening a menu.
        /// </summary>
        ScreenDirections CalculateBestDirection(AbstractRMenu toMenu, int toPrime, int toSub)
        {
                // The direction only chooses the animation side. It does not have to match a
                // reachable step path.
                AbstractRMenu fromMenu = activeMenu;
                int fromPrime = primeIndex;
                int fromSub = subIndex;

                NavigationDirections navDir = NavigationDirections.MainForward;

                bool toPrimeMenu = toMenu is PrimaryRMenu;
                bool fromPrimeMenu = fromMenu is PrimaryRMenu;

                // Move in a "Main" direction if the active menu is primary and the target menu is primary
                if(toPrimeMenu && fromPrimeMenu)
                {
                    // If the primary menus wrap, the transition must go the shortest path available
                    if (menuSettings.primaryMenuWrap)
                    {
                        int primeDistance = PrimeMenuDistance(fromPrime, toPrime);

                        if (primeDistance < 0) navDir = NavigationDirections.MainBack;
                    }
                    // Otherwise, primary menus do not wrap, and it is safe to assume that if the target index is smaller than the current, we go back
                    else
                    {
                        if (toPrime < fromPrime) navDir = NavigationDirections.MainBack;

                    }
                }
                // Move in an "Alternate" direction when the active menu is primary and the target menu is secondary
                else if(toPrimeMenu && !fromPrimeMenu)
                {
                    // If both primary indices are the same, being that the sub menu path was being traversed, to get back to the primary index, the user must move back from the first sub-menu
                    if(fromPrime == toPrime)
                        navDir = NavigationDirections.AltBack;
                    // Otherwise, transition in the standard way
                    else if (toPrime < fromPrime) navDir = NavigationDirections.MainBack;
                }
                // Move in a "Main" direction if the active menu is secondary and the target menu is primary, standard move forward in the Alt path by default
                else if(!toPrimeMenu && fromPrimeMenu)
                {
                    navDir = NavigationDirections.AltForward;
                }
                // Move in an "Alternate" direction when the active menu is secondary and the target menu is secondary
                else if(!toPrimeMenu && !fromPrimeMenu)
                {
                    // If both primary indices are the same, determine whether to go forwards or backwards to traverse the correct sub-menu path.
                    if(fromPrime == toPrime)
                    {
                        // If the menus wrap, the menu must go the shortest path available.
                        if (menuSettings.subMenuWrap)
                        {
                            // The shortest way round is used, with ties going Back because
                            // preferForward is false. For example, with sub-menus 0 to 3 and
                            // wrapping, going from 3 to 0 forward passes -1 then 0, which is 2
                            // steps, while going back passes 2, 1 and 0, which is 3 steps, so the
                            // result is Forward.
                            int subDistance = SubMenuDistance(fromPrime, fromSub, toSub, false);

                            if (subDistance < 0) navDir = NavigationDirections.AltBack;
                            else navDir = NavigationDirections.AltForward;
                        }
                        else
                        {
                            if (toSub > fromSub) navDir = NavigationDirections.AltForward;
                            else navDir = NavigationDirections.AltBack;
                        }
                    }
                    // If the primary path is drastically different, return back to that first,
                    else if(toPrime < fromPrime)
                    {
                        navDir = NavigationDirections.MainBack;
                    }
                }

                return RHelperFunctions.NavigationToDirection(menuSettings.menuOrientation, navDir);
            }

        /// <summary>
        /// Calculates the distance between two points in the primary menu path.
        /// </summary>
        int PrimeMenuDistance(int startIndex, int endIndex, bool preferForward = true, bool includeDisabled = false)
        {
                // The result is signed: positive means forward steps and negative means backward
                // steps. A value of 0 means no move or an invalid input. Only active menus are
                // counted unless includeDisabled is set, so the value is the number of navigation
                // steps, not the index gap.
                if(startIndex == endIndex || menuSettings.primaryMenus.Count < 2)
                {
                    return 0;
                }

            if(startIndex <= -1 || endIndex <= -1)
                {
                    Debug.Log("Index out of range.");
                    return 0;
                }
            if (startIndex >= menuSettings.primaryMenus.Count || endIndex >= menuSettings.primaryMenus.Count)
            {
                Debug.Log("Index out of range.");
                return 0;
            }

            // If menus are wrapped, we need to get the shortest count, wvien accounting for disabled menus as needed.
            if (menuSettings.primaryMenuWrap)
            {
                // Need to get both sides, and we'll ultimate just compare the "lowest".
                // Backward counter.
                int primeCount_Back = 0;
                int pBackIndex = startIndex;
                // The do-while loop counts the end menu itself if it is active. For example, in a
                // wrapping list of 5 with all menus active, going from 4 to 1 gives 2 forward (0,
                // 1) and 3 back (3, 2, 1), so the result is +2. If endIndex is inactive and
                // includeDisabled is false, the step into it is still taken but not counted.
                do
                {
                    pBackIndex -= 1;
                    if(pBackIndex <= -1)
                    {
                        pBackIndex = menuSettings.primaryMenus.Count - 1;
                    }
                    if (menuSettings.primaryMenus[pBackIndex].menuActive || includeDisabled)
                    {
                        primeCount_Back += 1;
                    }
                } while (pBackIndex != endIndex);

                // Forward counter.
                int primeCount_Forward = 0;
                int pForwardIndex = startIndex;
                do
                {
                    pForwardIndex += 1;
                    if (pForwardIndex == menuSettings.primaryMenus.Count)
                    {
                        pForwardIndex = 0;
                    }
                    if (menuSettings.primaryMenus[pForwardIndex].menuActive || includeDisabled)
                    {
                        primeCount_Forward += 1;
                    }
                } while (pForwardIndex != endIndex);

                // Return back distance if preferred, and it is smaller than forward or smalelr than or equal to, depending on settings.
                if (preferForward)
                {
                    // With preferForward, an equal distance either way goes forward. Without it,
                    // ties go backward.
                    return primeCount_Forward <= primeCount_Back ? primeCount_Forward : -1 * primeCount_Back;
                }
                else
                {
                    return primeCount_Forward < primeCount_Back ? primeCount_Forward : -1 * primeCount_Back;
                }
            }
            // Otherwise, we can just take the index difference, counting for disabled if as needed.
            else
            {
                int primeCount = 0;
                if(endIndex > startIndex)
                {
                    for (int i = startIndex + 1; i <= endIndex; i++)
                    {
                        if(menuSettings.primaryMenus[i].menuActive || includeDisabled)
                        {
                            ++primeCount;
                        }
                    }

                    return primeCount;
                }
                else
                {
                    for (int i = startIndex - 1; i >= endIndex; i--)
                    {
                        if (menuSettings.primaryMenus[i].menuActive || includeDisabled)
                        {
                            ++primeCount;
                        }
                    }

                    return -1 * primeCount;
                }
            }
        }

        /// <summary>
        /// Calculates the distance between two points in the sub menu path of the given primary menu.
        /// </summary>
        int SubMenuDistance(int primaryIndex, int startIndex, int endIndex, bool preferForward = true, bool includeDisabled = false)
        {
            // The sub path belongs to primaryIndex. The range is -1, standing for the primary, up
            // to Count-1.
            List<SubRMenu> subMenus = menuSettings.primaryMenus[primaryIndex].subMenus;

            // Without sub-menus there is no distance to measure.
            if (startIndex == endIndex || subMenus.Count < 1)
            {
                return 0;
            }

            if (startIndex < -1 || endIndex < -1)
            {
                Debug.Log("Index out of range.");
                return 0;
            }
            if (startIndex >= subMenus.Count || endIndex >= subMenus.Count)
            {
                Debug.Log("Index out of range.");
                return 0;
            }

            // If menus are wrapped, we need to get the shortest count, wvien accounting for disabled menus as needed.
            if (menuSettings.subMenuWrap)
            {
                // Need to get both sides, and we'll ultimate just compare the "lowest".
                // Backward counter.
                int subCount_Back = 0;
                int sBackIndex = startIndex;
                do
                {
                    sBackIndex -= 1;
                    if (sBackIndex < -1)
                    {
                        sBackIndex = subMenus.Count - 1;
                    }
                    // Stop -1 always counts as one step, matching GetNextMenu, which always lands
                    // on the primary.
                    if (sBackIndex == -1 || subMenus[sBackIndex].menuActive || includeDisabled)
                    {
                        subCount_Back += 1;
                    }
                } while (sBackIndex != endIndex);

                // Forward counter.
                int subCount_Forward = 0;
                int sForwardIndex = startIndex;
                do
                {
                    sForwardIndex += 1;
                    if (sForwardIndex == subMenus.Count)
                    {
                        sForwardIndex = -1;
                    }
                    if (sForwardIndex == -1 || subMenus[sForwardIndex].menuActive || includeDisabled)
                    {
                        subCount_Forward += 1;
                    }
                } while (sForwardIndex != endIndex);

                // Return back distance if preferred, and it is smaller than forward or smalelr than or equal to, depending on settings.
                if (preferForward)
                {
                    return subCount_Forward <= subCount_Back ? subCount_Forward : -1 * subCount_Back;
                }
                else
                {
                    return subCount_Forward < subCount_Back ? subCount_Forward : -1 * subCount_Back;
                }
            }
            // Otherwise, we can just take the index difference, counting for disabled if as needed.
            else
            {
                int subCount = 0;
                if (endIndex > startIndex)
                {
                    // Going forward from -1, the loop starts at 0, so -1 is never indexed. Going
                    // backward may reach -1, which is why that loop checks for it.
                    for (int i = startIndex + 1; i <= endIndex; i++)
                    {
                        if (subMenus[i].menuActive || includeDisabled)
                        {
                            ++subCount;
                        }
                    }

                    return subCount;
                }
                else
                {
                    for (int i = startIndex - 1; i >= endIndex; i--)
                    {
                        if (i == -1 || subMenus[i].menuActive || includeDisabled)
                        {
                            ++subCount;
                        }
                    }

                    return -1 * subCount;
                }
            }
        }
        #endregion

        #region INPUT

        /// <summary>
        /// Checks for input on the mouse or touchscreen.
        /// </summary>
        void DetectInput()
        {
            // This uses the mouse API, which Unity also drives from the first touch. Button down
            // records the start point and time.
            if(Input.GetMouseButtonDown(0))
            {
                swipeStartPos = Input.mousePosition;
                swipeStartTime = Time.time;
            }
            // Handle swipes
            else if(Input.GetMouseButtonUp(0))
            {
                // The swipe must end within swipeMaxDelay seconds of the press. A zero start
                // position means it was reset, so no press is being tracked.
                if(Time.time <= swipeStartTime + inputSettings.swipeMaxDelay && swipeStartPos != Vector2.zero)
                {
                    Vector3 y1 = new Vector3(0, Input.mousePosition.y, 0);
                    Vector3 y2 = new Vector3(0, swipeStartPos.y, 0);
                    // The x and y travel are taken separately so the dominant axis decides the
                    // direction. A diagonal with equal travel on both axes matches neither branch.
                    float YSwipe = (y1 - y2).magnitude;

                    Vector3 x1 = new Vector3(Input.mousePosition.x, 0, 0);
                    Vector3 x2 = new Vector3(swipeStartPos.x, 0, 0);

                    float XSwipe = (x1 - x2).magnitude;

                    // The threshold scales with the longer screen side. For example, at 1920x1080
                    // with a fraction of 0.1, the swipe must travel more than 192 pixels.
                    float length = (Screen.width > Screen.height ? Screen.width : Screen.height);
                    float minSwipe = inputSettings.screenSwipeFraction * length;
                    if(YSwipe > XSwipe && YSwipe > minSwipe)
                    {
                        // Screen y grows upward, so an upward finger movement asks for the Down
                        // screen direction and the content follows the finger. The x axis is
                        // handled the same way.
                        float sign = Mathf.Sign(Input.mousePosition.y - swipeStartPos.y);
                        if(sign > 0)
                        {
                            this.MoveInDirection(ScreenDirections.Down);
                        }
                        else
                        {
                            this.MoveInDirection(ScreenDirections.Up);
                        }
                    }
                    else if (XSwipe > YSwipe && XSwipe > minSwipe)
                    {
                        float sign = Mathf.Sign(Input.mousePosition.x - swipeStartPos.x);
                        if (sign > 0)
                        {
                            this.MoveInDirection(ScreenDirections.Left);
                        }
                        else
                        {
                            this.MoveInDirection(ScreenDirections.Right);
                        }
                    }
                }
            }
            // Reset mouse position if the user is not holding down a button between checks, like in between touchscreen presses.
            // Does not reset time, because that would disqualify certain swipe types.
            else if(!Input.GetMouseButton(0))
            {
                // A start position of zero means no press is being tracked. A real press at
                // exactly (0,0) is therefore ignored as well.
                swipeStartPos = Vector2.zero;
            }
        }

        #endregion

        /// <summary>
        /// Basic class to store RMenuManager, and store method to set the parent.
        /// </summary>
        public class InternalSettings
        {
            protected RMenuManager parent;

            public InternalSettings() { }

            public void SetParent(RMenuManager parent)
            {
                this.parent = parent;
            }
        }

        /// <summary>
        /// Class to store exposed menu settings.
        /// </summary>
        [System.Serializable]
        public class MenuSettings : InternalSettings
        {
            [SerializeField]
            [Tooltip("The orientation that the primary menus are set to transition. The sub-menus will automatically be set to the opposite orientation.")]
            private MenuOrientation _menuOrientation;

            [Tooltip("A primary menu to use as the navigational starting point. If empty, simply starts with the first menu in the list.")]
            public PrimaryRMenu defaultPrimaryMenu;

            [SerializeField]
            [Tooltip("Allows the primary menus to go from the last to the first menu and vice-versa, wrapping around the total range.")]
            private bool _primaryMenuWrap = true;

            [Tooltip("Allows the sub menus to go from the last to the first menu and vice-versa, wrapping around the total range.")]
            [SerializeField]
            private bool _subMenuWrap = false;

            [SerializeField]
            [Tooltip("Allows navigation from submenus to neighboring primary menus without returning to the current primary menu first. Can be disorienting.")]
            private bool _subToNextPrimary = false;

            [Tooltip("List of primary menus. If the menu direction is primarily horizontal, these are the horizontal menus, etc...")]
            public List<PrimaryRMenu> primaryMenus = new List<PrimaryRMenu>();

            public MenuSettings() { }

            public MenuOrientation menuOrientation
            {
                get { return _menuOrientation; }
                set
                {
                    if(value != _menuOrientation)
                    {
                        _menuOrientation = value;
                        if (parent) parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }

            public bool primaryMenuWrap
            {
                get { return _primaryMenuWrap; }
                set
                {
                    if (value != _primaryMenuWrap)
                    {
                        _primaryMenuWrap = value;
                        if (parent) parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }

            public bool subMenuWrap
            {
                get { return _subMenuWrap; }
                set
                {
                    if (value != _subMenuWrap)
                    {
                        _subMenuWrap = value;
                        if (parent) parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }

            public bool subToNextPrimary
            {
                get { return _subToNextPrimary; }
                set
                {
                    // The comparison reads the property getter, which returns the same field.
                    if (value != subToNextPrimary)
                    {
                        _subToNextPrimary = value;
                        if (parent) parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }
        }
        
        /// <summary>
        /// Class to store exposed input-related settings.
        /// </summary>
        [System.Serializable]
        public class InputSettings : InternalSettings
        {
            [Tooltip("If enabled, allows this script to detect mouse and touchscreen input.")]
            [SerializeField]
            private bool _detectSwipes = true;

            [Tooltip("Minimum distance across the screen to be considered a swipe. Based on the greater of the width or height for the current resolution.")]
            [Range(0.05f, 0.5f)]
            public float screenSwipeFraction = 0.1f;

            [Tooltip("Maximum delay in seconds between touching the screen and stopping to be considered a swipe.")]
            [Range(0.2f, 2f)]
            public float swipeMaxDelay = 0.6f;

            public InputSettings() { }

            public bool detectSwipes
            {
                get { return _detectSwipes; }
                set { _detectSwipes = value; }
            }
        }

        /// <summary>
        /// Class to store exposed transition settings.
        /// </summary>
        [System.Serializable]
        public class TransitionSettings : InternalSettings
        {
            [SerializeField]
            [Tooltip("Will skip the transition process and move instantly from screen to screen while navigating.")]
            private bool _skipNavTransitions = false;

            [Tooltip("Will push the screen back while navigating. Helps with distortion near the edges of the screen. Will be ignored for some transition types.")]
            [SerializeField]
            private bool _pushBackWhileNavigating = false;

            [Tooltip("Transitions from fully transparent to fully opaque when the menu system is opened.")]
            [SerializeField]
            private bool _systemOpenTransition = true;

            [Tooltip("Transitions from fully opaque to fully transparent when the menu system is closed.")]
            [SerializeField]
            private bool _systemCloseTransition = true;

            [SerializeField]
            [Tooltip("The default transition options for the primary menus, if not overridden.")]
            public RTransitionOptions primaryMenuTransitionOptions = new RTransitionOptions(TransitionTypes.Rotate, RotationalTransitionOptions.Rotate30, 1.0f);

            [SerializeField]
            [Tooltip("The default transition options for the sub menus, if not overridden.")]
            public RTransitionOptions subMenuTransitionOptions = new RTransitionOptions(TransitionTypes.Rotate, RotationalTransitionOptions.Rotate30, 1.0f);

            [SerializeField]
            [Tooltip("The default transition options for the extra menus, if not overridden.")]
            public RTransitionOptions extraMenuTransitionOptions = new RTransitionOptions(TransitionTypes.Rotate, RotationalTransitionOptions.Rotate30, 1.0f);

            [Tooltip("Maximum number of navigation movements that can be queued at once.")]
            [Range(0, 4)]
            public int navigationQueue = 2;

            public TransitionSettings() { }

            public bool skipNavTransitions
            {
                get { return _skipNavTransitions; }
                set
                {
                    _skipNavTransitions = value;
                }
            }

            public bool pushBackWhileNavigating
            {
                get { return _pushBackWhileNavigating; }
                set
                {
                    _pushBackWhileNavigating = value;
                }
            }

            public bool systemOpenTransition
            {
                get { return _systemOpenTransition; }
                set
                {
                    _systemOpenTransition = value;
                }
            }

            public bool systemCloseTransition
            {
                get { return _systemCloseTransition; }
                set
                {
                    _systemCloseTransition = value;
                }
            }
        }
    }
}
