using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using SOLRITRA;

namespace SOLRITRA
{
    /// <summary>
    /// A top level menu navigation system. One object in the scene should have this
    /// script attached, using the <see cref="PrimaryRMenu">PrimaryRMenus</see> and
    /// and the <see cref="SubRMenu">SubRMenus</see> for navigation.
    /// </summary>
    [RequireComponent(typeof(RScreenManager))]
    public class RMenuManager : MonoBehaviour
    {
        #region Member Variables

        private RScreenManager screenManager;

        [TooltipAttribute("All of the settings related to the menu order and navigation.")]
        [SerializeField]
        public MenuSettings menuSettings = new MenuSettings();

        [TooltipAttribute("All of the settings related to input, if input handling by the menu manager " +
            "has been enabled.")]
        [SerializeField]
        public InputSettings inputSettings = new InputSettings();

        [TooltipAttribute("All of the setting related to menu transitions in the navigation system.")]
        [SerializeField]
        public TransitionSettings transitionSettings = new TransitionSettings();

        private bool _navigationEnabled = true;

        /// <summary>
        /// Allows the menu to be navigated with the methods of this class and enables input handling.
        /// <para>
        /// Invokes <see cref="MenuDataChangedEvent"/>.
        /// </para>
        /// </summary>
        public bool navigationEnabled
        {
            get
            {
                return _navigationEnabled;
            }

            set
            {
                // The event fires only on a real change, and it is raised by the setters. Writes
                // to the backing field elsewhere do not raise it.
                if (value != _navigationEnabled)
                {
                    _navigationEnabled = value;
                    MenuDataChangedEvent.Invoke();
                }
            }
        }

        private bool _menuSystemActive = false;

        /// <summary>
        /// Active state of the menu system.
        /// <para>
        /// Invokes <see cref="MenuSystemOpenedEvent"/> and <see cref="MenuSystemClosedEvent"/>.
        /// </para>
        /// </summary>
        public bool menuSystemActive
        {
            get
            {
                return _menuSystemActive;
            }

            private set
            {
                if (value != _menuSystemActive)
                {
                    _menuSystemActive = value;
                    if (value)
                        MenuSystemOpenedEvent.Invoke();
                    else
                        MenuSystemClosedEvent.Invoke();
                }
            }
        }

        private bool _transitioning = false;

        /// <summary>
        /// Active state of a menu transition.
        /// <para>
        /// Invokes <see cref="TransitionStartedEvent"/> and <see cref="TransitionEndedEvent"/>.
        /// </para>
        /// </summary>
        public bool transitioning
        {
            get
            {
                return _transitioning;
            }

            private set
            {
                if (value != _transitioning)
                {
                    _transitioning = value;
                    if (value)
                        TransitionStartedEvent.Invoke();
                    else
                        TransitionEndedEvent.Invoke();
                }
            }
        }

        private AbstractRMenu _activeMenu = null;

        /// <summary>
        /// The <see cref="PrimaryRMenu">PrimaryRMenu</see> or <see cref="SubRMenu">SubRMenu</see>
        /// that is currently active in the system. If an <see cref="ExtraRMenu">ExtraRMenu</see> is active,
        /// this will still be the last non-Extra menu that was active.
        /// <para>
        /// Invokes <see cref="ActiveMenuChangedEvent"/>.
        /// </para>
        /// </summary>
        public AbstractRMenu activeMenu
        {
            get
            {
                return _activeMenu;
            }

            private set
            {
                // Reference comparison, so re-assigning the same menu raises no
                // ActiveMenuChangedEvent.
                if (value != _activeMenu)
                {
                    _activeMenu = value;
                    ActiveMenuChangedEvent.Invoke();
                }
            }
        }

        /// <summary>
        /// Returns true if the active menu is the current default menu.
        /// </summary>
        public bool DefaultMenuIsActive
        {
            get
            {
                // Unity's bool conversion for objects treats destroyed menus as missing, so the
                // answer is false when either side is gone.
                if (_activeMenu && menuSettings.defaultPrimaryMenu)
                    return _activeMenu == menuSettings.defaultPrimaryMenu;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns true if an <see cref="ExtraRMenu">ExtraRMenu</see> is currently active.
        /// </summary>
        public bool ExtraMenuIsActive
        {
            get
            {
                // An extra menu is tracked apart from activeMenu, so this is the only way to tell
                // that one is on screen.
                return currentExtra != null;
            }
        }

        #endregion

        #region Navigation Methods

        #region Lifecycle Methods

        /// <summary>
        /// Initializes the navigation system and verifies that menus have been configured correctly.
        /// </summary>
        void Awake()
        {
            screenManager = GetComponent<RScreenManager>();
            menuSettings.SetParent(this);
            inputSettings.SetParent(this);
            transitionSettings.SetParent(this);

            //At least 1 primary menu is required.
            menuSettings.primaryMenus.RemoveAll(t => t == null);

            if (menuSettings.primaryMenus.Count == 0)
            {
                Debug.Log("At least one primary menu is required for the MenuManager component to function.");
                // Deactivating the object keeps OnEnable and Update from running against an empty
                // list.
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Attempts to calculate a starting point for the menu navigation, and opens the menu system.
        /// </summary>
        void OnEnable()
        {
            // OnEnable resets all navigation state to the start position. Moves and extra menus
            // left from before the disable are discarded.
            navigationEnabled = true;

            swipeStartPos = Vector2.zero;
            swipeStartTime = 0;

            primeIndex = 0;
            subIndex = -1;

            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }

            // This resets the flags directly. Coroutines from before the disable were stopped when
            // the object was disabled, so a stale true would otherwise block every later
            // transition or move.
            transitioning = false;
            autoNavigating = false;

            navQueue.Clear();

            //Disable all primary and sub-menus.
            foreach (PrimaryRMenu primaryMenu in menuSettings.primaryMenus)
            {
                primaryMenu.gameObject.SetActive(false);
                foreach (SubRMenu subMenu in primaryMenu.subMenus)
                    subMenu.gameObject.SetActive(false);
            }

            //Determine the initial menu to use.
            PrimaryRMenu startingMenu = null;

            //If a default menu is set and valid.
            if ((menuSettings.defaultPrimaryMenu != null)
                && (menuSettings.primaryMenus.Contains(menuSettings.defaultPrimaryMenu)))
                startingMenu = menuSettings.defaultPrimaryMenu;
            else
            {
                //Or else if not we take the first active one from the list.
                if (startingMenu == null)
                {
                    // Only the no-default branch checks menuActive. A configured default is used
                    // even when it is inactive.
                    startingMenu = menuSettings.primaryMenus.FirstOrDefault(t => t.menuActive);
                    if (startingMenu == null)
                    {
                        Debug.Log("No enabled primary menus in list.");
                        gameObject.SetActive(false);
                        return;
                    }
                    else
                        menuSettings.defaultPrimaryMenu = startingMenu;
                }
            }

            primeIndex = menuSettings.primaryMenus.IndexOf(startingMenu);

            startingMenu.gameObject.SetActive(true);
            // The starting menu is placed on the primary screen before OpenMenu so it can fade in
            // when the open transition runs.
            screenManager.SetToPrimaryScreen(startingMenu.transform);
            activeMenu = startingMenu;

            OpenMenu();
        }

        /// <summary>
        /// If the menu system is currently open, immediately disables all menus in the system.
        /// </summary>
        void OnDisable()
        {
            // This is guarded by menuSystemActive, so the close event is raised only once. A
            // manual CloseMenu that already ran leaves nothing to do here.
            if (menuSystemActive)
                CloseMenuImmediate();
        }

        /// <summary>
        /// Performs user input detection and navigation, if input is detected.
        /// </summary>
        void Update()
        {
            if (navigationEnabled && inputSettings.detectSwipes)
                DetectInput();
        }

        #endregion

        #region System Activation, Public API

        /// <summary>
        /// Transitions the menu system to its' active state. Calling this method when the system is
        /// already open has no effect.
        /// </summary>
        public void OpenMenu()
        {
            if (!menuSystemActive)
            {
                if (transitionSettings.systemOpenTransition)
                    StartCoroutine(OpenMenuTransition());
                else
                    OpenMenuImmediate();
            }
        }

        /// <summary>
        /// Immediately activates the menu screen and allows user to interact with the system.
        /// </summary>
        void OpenMenuImmediate()
        {
            // Setting enabled to true here lets OpenMenu reactivate a manager that CloseMenu
            // disabled. While the object itself stays active, this re-runs OnEnable and resets
            // navigation.
            enabled = true;
            menuSystemActive = true;
            screenManager.ActivateScreen();
        }

        /// <summary>
        /// Handles transitional menu system opening.
        /// </summary>
        IEnumerator OpenMenuTransition()
        {
            enabled = true;
            // menuSystemActive is set before the fade starts, so the opened event fires at the
            // start of the animation. The closed event, by contrast, fires at the end of the close
            // fade.
            menuSystemActive = true;
            transitioning = true;
            StartCoroutine(screenManager.ActivateScreenTransition(1));

            // Wait on the screen manager's own flag, not the inner coroutine, so the menu
            // transition ends exactly when the screen transition ends.
            while (screenManager.transitioning)
                yield return null;

            transitioning = false;
        }

        /// <summary>
        /// Transitions the menu system to its' inactive state. Calling this method when the system is
        /// already closed has no effect.
        /// </summary>
        public void CloseMenu()
        {
            if (menuSystemActive)
            {
                if (transitionSettings.systemCloseTransition)
                    StartCoroutine(CloseMenuTransition());
                else
                {
                    CloseMenuImmediate();
                }
            }
        }

        /// <summary>
        /// Immediately deactivates the menu screen, effectively "closing" the system and preventing
        /// user interaction.
        /// </summary>
        void CloseMenuImmediate()
        {
            // The order matters. The screen is deactivated before enabled is set to false, so
            // OnDisable sees menuSystemActive already false and does not close a second time.
            screenManager.DeactivateScreen();
            menuSystemActive = false;
            enabled = false;
        }

        /// <summary>
        /// Handles the closing of the menu with a transition.
        /// </summary>
        IEnumerator CloseMenuTransition()
        {
            transitioning = true;
            StartCoroutine(screenManager.DeactivateScreenTransition(1));

            while (screenManager.transitioning)
                yield return null;

            transitioning = false;
            // The system counts as active until the fade-out finishes, and setting enabled to
            // false afterwards triggers OnDisable with nothing left to close.
            menuSystemActive = false;
            enabled = false;
        }

        /// <summary>
        /// Gets all matching primary menus in the menu system, optionally case insensitive.
        /// Leading and trailing whitespace is ignored.
        /// </summary>
        /// <param name="groupName">Primary menu group name.</param>
        /// <param name="ignoreCase">Should this check be case insensitive.</param>
        public List<PrimaryRMenu> GetPrimaryMenus(string groupName, bool ignoreCase = false)
        {
            // When ignoreCase is true, both sides are upper-cased with the current culture.
            // Trimming applies to both sides in either mode.
            string nameToCheck = ignoreCase ? groupName.Trim().ToUpper() : groupName.Trim();

            if (!ignoreCase)
                return menuSettings.primaryMenus.FindAll(t => t.groupName.Trim() == nameToCheck);
            else
                return menuSettings.primaryMenus.FindAll(t => t.groupName.Trim().ToUpper() == nameToCheck);
        }

        /// <summary>
        /// Gets all matching primary menus in the menu system by <see cref="PrimaryRMenu">PrimaryRMenu</see>
        /// <see cref="PrimaryRMenu.groupID">groupID</see>.
        /// </summary>
        /// <param name="groupID">Menu group ID.</param>
        public List<PrimaryRMenu> GetPrimaryMenus(int groupID)
        {
            return menuSettings.primaryMenus.FindAll(t => t.groupID == groupID);
        }

        /// <summary>
        /// Gets all matching sub menus in the menu system, optionally case insensitive. Leading and
        /// trailing whitespace is ignored.
        /// </summary>
        /// <param name="groupName">Primary menu group name.</param>
        /// <param name="ignoreCase">Should this check be case insensitive.</param>
        public List<SubRMenu> GetSubMenus(string groupName, bool ignoreCase = false)
        {
            string nameToCheck = ignoreCase ? groupName.Trim().ToUpper() : groupName.Trim();

            List<SubRMenu> menusToReturn = new List<SubRMenu>();

            foreach (PrimaryRMenu pMenu in menuSettings.primaryMenus)
            {
                foreach (SubRMenu sMenu in pMenu.subMenus)
                {
                    if (!ignoreCase && sMenu.groupName.Trim() == nameToCheck)
                        menusToReturn.Add(sMenu);
                    else if (ignoreCase && sMenu.groupName.Trim().ToUpper() == nameToCheck)
                        menusToReturn.Add(sMenu);
                }
            }

            return menusToReturn;
        }

        /// <summary>
        /// Gets all matching sub menus in the menu system by <see cref="SubRMenu">SubRMenu</see>
        /// <see cref="SubRMenu.groupID">groupID</see>.
        /// </summary>
        /// <param name="groupID">Menu group ID.</param>
        public List<SubRMenu> GetSubMenus(int groupID)
        {
            List<SubRMenu> menusToReturn = new List<SubRMenu>();

            foreach (PrimaryRMenu pMenu in menuSettings.primaryMenus)
            {
                foreach (SubRMenu sMenu in pMenu.subMenus)
                {
                    if (sMenu.groupID == groupID)
                        menusToReturn.Add(sMenu);
                }
            }

            return menusToReturn;
        }

        /// <summary>
        /// Gets all matching primary and sub menus in the menu system, optionally case insensitive.
        /// Leading and trailing whitespace is ignored.
        /// </summary>
        /// <param name="groupName">Primary menu group name.</param>
        /// <param name="ignoreCase">Should this check be case insensitive.</param>
        public List<AbstractRMenu> GetMenus(string groupName, bool ignoreCase = false)
        {
            string nameToCheck = ignoreCase ? groupName.Trim().ToUpper() : groupName.Trim();
            List<AbstractRMenu> menusToReturn = new List<AbstractRMenu>();
            foreach (PrimaryRMenu pMenu in menuSettings.primaryMenus)
            {
                if (!ignoreCase && pMenu.groupName.Trim() == nameToCheck)
                    menusToReturn.Add(pMenu);
                else if (ignoreCase && pMenu.groupName.Trim().ToUpper() == nameToCheck)
                    menusToReturn.Add(pMenu);

                foreach (SubRMenu sMenu in pMenu.subMenus)
                {
                    if (!ignoreCase && sMenu.groupName.Trim() == nameToCheck)
                        menusToReturn.Add(sMenu);
                    else if (ignoreCase && sMenu.groupName.Trim().ToUpper() == nameToCheck)
                        menusToReturn.Add(sMenu);
                }
            }
            return menusToReturn;
        }

        /// <summary>
        /// Gets all matching primary and sub menus in the menu system by menu group ID.
        /// </summary>
        /// <param name="groupID">Menu group ID.</param>
        public List<AbstractRMenu> GetMenus(int groupID)
        {
            List<AbstractRMenu> menusToReturn = new List<AbstractRMenu>();
            foreach (PrimaryRMenu pMenu in menuSettings.primaryMenus)
            {
                if (pMenu.groupID == groupID)
                    menusToReturn.Add(pMenu);

                foreach (SubRMenu sMenu in pMenu.subMenus)
                {
                    if (sMenu.groupID == groupID)
                        menusToReturn.Add(sMenu);
                }
            }
            return menusToReturn;
        }



        /// <summary>
        /// Alternative way to set the active state of a menu. Menus are part of the navigation system
        /// when they are active, and not part of the navigation system when they are inactive. This method
        /// will handle navigation accordingly and only invokes <see cref="MenuDataChangedEvent"/> if a
        /// change was actually made, so it is just as efficient to use this method to do this. Can also
        /// use the <see cref="AbstractRMenu.menuActive">AbstractRMenu.menuActive</see> property directly as well.
        /// </summary>
        /// <param name="active">enabled status of menu</param>
        /// <param name="menu">target menu</param>
        public void SetMenuState(bool active, AbstractRMenu menu)
        {
            if (menu.menuActive != active)
            {
                menu.SetMenuState(active);

                // While the manager is inactive, menu state still changes but no event is raised,
                // so listeners must re-read the state when the system is opened.
                if (isActiveAndEnabled)
                    MenuDataChangedEvent.Invoke();
            }
        }

        /// <summary>
        /// Vectorized way to set the active state of multiple menus. Menus are part of the navigation
        /// system when they are active, and not part of the navigation system when they are inactive.
        /// Only invokes <see cref="MenuDataChangedEvent"/> if a change was actually made to one or more
        /// menu in the list.
        /// </summary>
        /// <param name="active">enabled status of menus</param>
        /// <param name="menuList">target menu list</param>
        public void SetMenuStates(bool active, List<AbstractRMenu> menuList)
        {
            bool changeMade = false;
            // The event fires at most once per call, however many menus changed.
            foreach (AbstractRMenu menu in menuList)
            {
                if (menu.menuActive != active)
                {
                    changeMade = true;
                    menu.SetMenuState(active);
                }
            }

            if (changeMade && isActiveAndEnabled)
                MenuDataChangedEvent.Invoke();
        }

        /// <summary>
        /// Vectorized way to set the active state of multiple menus. Menus are part of the navigation
        /// system when they are active, and not part of the navigation system when they are inactive.
        /// Only invokes <see cref="MenuDataChangedEvent"/> if a change was actually made to one or more
        /// menu in the list.
        /// </summary>
        /// <param name="active">enabled status of menus</param>
        /// <param name="name">menu group name</param>
        /// <param name="ignoreCase">should this check be case insensitive</param>
        public void SetMenuStates(bool active, string name, bool ignoreCase = false)
        {
            name = name.Trim();

            if (ignoreCase)
                name = name.ToUpper();

            bool changeMade = false;
            foreach (PrimaryRMenu pMenu in menuSettings.primaryMenus)
            {
                string menuName = pMenu.groupName.Trim();
                if (ignoreCase)
                    menuName = menuName.ToUpper();

                // The group name must match and the state must differ, so menus already in the
                // requested state do not count as a change.
                if (menuName == name && pMenu.menuActive != active)
                {
                    changeMade = true;
                    pMenu.SetMenuState(active);
                }

                foreach (SubRMenu sMenu in pMenu.subMenus)
                {
                    menuName = sMenu.groupName.Trim();
                    if (ignoreCase)
                        menuName = menuName.ToUpper();

                    if (menuName == name && sMenu.menuActive != active)
                    {
                        changeMade = true;
                        sMenu.SetMenuState(active);
                    }
                }
            }

            if (changeMade && isActiveAndEnabled)
                MenuDataChangedEvent.Invoke();
        }

        /// <summary>
        /// Vectorized way to set the active state of multiple menus. Menus are part of the navigation
        /// system when they are active, and not part of the navigation system when they are inactive.
        /// Only invokes <see cref="MenuDataChangedEvent"/> if a change was actually made to one or more
        /// menu in the list.
        /// </summary>
        /// <param name="active">enabled status of menus</param>
        /// <param name="id">menu group id</param>
        public void SetMenuStates(bool active, int id)
        {
            bool changeMade = false;
            foreach (PrimaryRMenu pMenu in menuSettings.primaryMenus)
            {
                if (pMenu.groupID == id && pMenu.menuActive != active)
                {
                    changeMade = true;
                    pMenu.SetMenuState(active);
                }

                foreach (SubRMenu sMenu in pMenu.subMenus)
                {
                    if (sMenu.groupID == id && sMenu.menuActive != active)
                    {
                        changeMade = true;
                        sMenu.SetMenuState(active);
                    }
                }
            }

            if (changeMade && isActiveAndEnabled)
                MenuDataChangedEvent.Invoke();
        }
        #endregion

        #region Navigation and Transitions

        /// <summary>
        /// Move the menu in the specified direction on screen without skipping transitions. Stores
        /// the request in the queue if a transition is in progress and the queue is not full.
        /// <para>
        /// Invokes <see cref="TransitionStartedEvent"/> and <see cref="TransitionEndedEvent"/>.
        /// </para>
        /// </summary>
        /// <param name="direction">Direction to transition toward on screen.</param>
        public void MoveInDirection(ScreenDirections direction)
        {
            if (!autoNavigating)
            {
                // Requests beyond the queue limit are dropped, not buffered. With a limit of 0
                // nothing is ever queued, so MoveInDirection does nothing.
                if (navQueue.Count < transitionSettings.navigationQueue)
                    navQueue.Add(menuSettings.menuOrientation.DirectionToNavigation(direction));

                // Passing None lets TransitionToNextMenu pick the configured options for each kind
                // of move. A transition that is already running picks up the new entry through its
                // own loop, so only one consumer is started.
                if ((!transitioning) && (navQueue.Count != 0))
                    StartCoroutine(TransitionToNextMenu(new RTransitionOptions(TransitionTypes.None, 1)));
            }
        }

        /// <summary>
        /// Returns true if there is a valid menu to navigate to in the specified screen direction,
        /// respecting all of the user menu settings.
        /// </summary>
        /// <param name="direction">Screen direction to transition to.</param>
        public bool CanNavigateInDirection(ScreenDirections direction)
        {
            NavigationDirections navDirection = menuSettings.menuOrientation.DirectionToNavigation(direction);

            if (currentExtra != null)
            {
                if (!currentExtra.canUseInputToReturn)
                    return false;
                else
                {
                    // This picks the direction back out of an extra menu. From a primary menu the
                    // extra opened along the Alt axis and from a sub menu along the Main axis.
                    // Clearing the Forward bits leaves the Back direction, and clearing the Back
                    // bits leaves Forward. This must mirror the masks in ExtraMenuTransitions.
                    NavigationDirections returnDirection = NavigationDirections.Alt;
                    if (activeMenu is SubRMenu)
                        returnDirection = NavigationDirections.Main;

                    if (currentExtra.transitionDirection == ExtraRMenu.Direction.Forward)
                        returnDirection &= ~NavigationDirections.Forward;
                    else
                        returnDirection &= ~NavigationDirections.Back;

                    if (navDirection == returnDirection)
                        return true;
                    else
                        return false;
                }
            }
            else if ((NavigationDirections.Main & navDirection) == navDirection)
            {
                // Unless subToNextPrimary is set, the primary axis is locked while in a sub menu,
                // so a sub menu can only reach other primaries by first returning to its own
                // primary.
                if (!menuSettings.subToNextPrimary && (activeMenu is SubRMenu))
                    return false;
                else if (menuSettings.primaryMenus.Count == 1)
                    return false;
                else if (navDirection == NavigationDirections.MainForward)
                {
                    //Check for valid primary menu from the cur index to the high end.
                    int index = primeIndex + 1;
                    // The scan starts one step past the current index. It stops on its own index
                    // after a full lap when wrapping, or breaks at the end of the list when not.
                    // The current menu never counts as a target.
                    while (index != primeIndex)
                    {
                        // This reaches Count only when moving forward past the last menu. Wrap
                        // resets it to 0, otherwise no target exists. For example, with 4 menus at
                        // index 3 and no wrap, the answer is false.
                        if (index == menuSettings.primaryMenus.Count)
                        {
                            if (menuSettings.primaryMenuWrap && (primeIndex != 0))
                                index = 0;
                            else
                                break;
                        }

                        if (menuSettings.primaryMenus[index].menuActive)
                            return true;

                        index++;
                    }
                    return false;
                }
                else
                {
                    //Check for valid primary menu from the cur index to the low end.
                    int index = primeIndex - 1;
                    while (index != primeIndex)
                    {
                        if (index == -1)
                        {
                            if (menuSettings.primaryMenuWrap && (primeIndex != menuSettings.primaryMenus.Count - 1))
                                index = menuSettings.primaryMenus.Count - 1;
                            else
                                break;
                        }

                        if (menuSettings.primaryMenus[index].menuActive)
                            return true;

                        index--;
                    }
                    return false;
                }
            }
            else
            {
                // Sub menu indices run from -1 (the primary menu itself) to Count - 1. Index -1 is
                // always a valid stop, so moving on the Alt axis always eventually allows a return
                // to the primary.
                if (menuSettings.primaryMenus[primeIndex].subMenus.Count == 0)
                    return false;
                else if (navDirection == NavigationDirections.AltForward)
                {
                    //Check for valid sub menu or return to primary from the cur index to the high end.
                    int index = subIndex + 1;
                    while (index != subIndex)
                    {
                        // Without wrap, forward Alt movement stops after the last sub menu instead
                        // of returning to the primary. With wrap, the next stop is -1, the
                        // primary.
                        if (index == menuSettings.primaryMenus[primeIndex].subMenus.Count)
                        {
                            if (menuSettings.subMenuWrap && (subIndex != -1))
                                index = -1;
                            else
                                return false;
                        }

                        if ((index == -1) ||
                            (menuSettings.primaryMenus[primeIndex].subMenus[index].menuActive))
                            return true;

                        index++;
                    }
                    return false;
                }
                else
                {
                    //Check for valid sub menu or return to primary from the cur index to the low end.
                    int index = subIndex - 1;
                    while (index != subIndex)
                    {
                        // Moving back, -2 is one step past the primary slot. With wrap it
                        // continues at the last sub menu, otherwise back movement ends at the
                        // primary.
                        if (index == -2)
                        {
                            if (menuSettings.subMenuWrap)
                                index = menuSettings.primaryMenus[primeIndex].subMenus.Count - 1;
                            else
                                return false;
                        }

                        if ((index == -1) ||
                            (menuSettings.primaryMenus[primeIndex].subMenus[index].menuActive))
                            return true;

                        index--;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns from a sub menu directly to its primary menu. Has no effect while transitioning,
        /// while an extra menu is open or when the active menu is not a sub menu.
        /// <para>
        /// Invokes <see cref="TransitionStartedEvent"/> and <see cref="TransitionEndedEvent"/>.
        /// </para>
        /// </summary>
        /// <param name="skipTransition">Should standard sub menu to primary menu transitions be skipped?</param>
        public void GoToPrimaryMenu(bool skipTransition = false)
        {
            if (!transitioning && (activeMenu is SubRMenu) && (currentExtra == null))
            {
                if (skipTransition)
                    StartCoroutine(TransitionToMenu(menuSettings.primaryMenus[primeIndex], new RTransitionOptions(TransitionTypes.None, 1)));
                else
                    StartCoroutine(TransitionToMenu(menuSettings.primaryMenus[primeIndex]));
            }
        }

        /// <summary>
        /// Transitions to the default menu, using default transition types. If no default menu is set will
        /// use the first in the list.
        /// </summary>
        /// <param name="skipTransition">Should the standard transition be skipped?</param>
        public void GoToDefaultMenu(bool skipTransition = false)
        {
            if (!transitioning)
            {
                PrimaryRMenu toMenu = (menuSettings.defaultPrimaryMenu != null) ?
                    menuSettings.defaultPrimaryMenu : menuSettings.primaryMenus[0];

                if (skipTransition)
                    StartCoroutine(TransitionToMenu(toMenu, new RTransitionOptions(TransitionTypes.None, 1)));
                else
                    StartCoroutine(TransitionToMenu(toMenu));
            }
        }

        /// <summary>
        /// Transitions to a menu in the navigation system following the standard process, using default
        /// transition types. Will not transition if the menu is already active, if the menu manager
        /// is currently transitioning, or if the menu is not in the system.
        /// </summary>
        /// <param name="menu">Menu to transition to.</param>
        public void GoToMenu(AbstractRMenu menu)
        {
            if (!transitioning)
                StartCoroutine(TransitionToMenu(menu));
        }

        /// <summary>
        /// Transitions to a menu in the navigation system following the standard process, using the
        /// specified transition options. Will not transition if the menu is already active, if the menu
        /// manager is currently transitioning, or if the menu is not in the system.
        /// </summary>
        /// <param name="menu">Menu to transition to.</param>
        /// <param name="transitionOptions">Transition options to use for the transition.</param>
        public void GoToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions)
        {
            if (!transitioning)
                StartCoroutine(TransitionToMenu(menu, transitionOptions));
        }

        /// <summary>
        /// Transitions to a menu in the navigation system, with specified transition options and
        /// direction. Will not transition if the menu is already active, if the menu manager is
        /// currently transitioning, or if the menu is not in the system.
        /// </summary>
        /// <param name="menu">Menu to transition to.</param>
        /// <param name="transitionOptions">Transition options to use for the transition.</param>
        /// <param name="direction">Screen direction to transition towards.</param>
        public void GoToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions,
            ScreenDirections direction)
        {
            if (!transitioning)
                StartCoroutine(TransitionToMenu(menu, transitionOptions, direction));
        }


        /// <summary>
        /// Navigates to a menu even if it is not connected directly to the current active menu, passing
        /// through every menu in between. Will not navigate if the menu is not active, if the menu manager
        /// is currently transitioning, if an extra menu is open or if the menu is not in the system.
        /// </summary>
        /// <param name="menu">Menu to transition to.</param>
        /// <param name="transitionOptions">Transition options to use for each step.</param>
        /// <returns>Returns true on success, false on failure (the menu was not in the navigation system
        /// or the menu manager was transitioning when this method was called).</returns>
        public bool NavigateToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions)
        {
            // CanNavigateToMenu reads menu.menuActive before any null check, so a null menu is not
            // rejected there.
            if (!CanNavigateToMenu(menu))
                return false;

            int toPrimeIndex = -1;
            int toSubIndex = -1;

            if (FindMenuInNavigationSystem(menu, false, out toPrimeIndex, out toSubIndex))
            {
                // Leaving a sub menu for another column first queues moves back to this column's
                // primary, measured from subIndex to -1. The primary moves after that then start
                // from a primary menu, which the subToNextPrimary check requires.
                if ((activeMenu is SubRMenu) && (toPrimeIndex != primeIndex))
                {
                    int subDistance = SubMenuDistance(primeIndex, subIndex, -1);
                    NavigationDirections direction = NavigationDirections.AltForward;
                    if (subDistance < 0)
                        direction = NavigationDirections.AltBack;
                    for (int i = 0; i < Mathf.Abs(subDistance); i++)
                        navQueue.Add(direction);
                }

                if (toPrimeIndex != primeIndex)
                {
                    int primeDistance = PrimeMenuDistance(primeIndex, toPrimeIndex);
                    NavigationDirections direction = NavigationDirections.MainForward;
                    if (primeDistance < 0)
                        direction = NavigationDirections.MainBack;
                    for (int i = 0; i < Mathf.Abs(primeDistance); i++)
                        navQueue.Add(direction);
                }

                if ((toSubIndex != -1) || (toPrimeIndex == primeIndex))
                {
                    int startIndex;
                    // When the target is in the current column, counting starts from the current
                    // sub index. Otherwise it starts from the primary slot, where the primary
                    // moves above will have left it.
                    if (toPrimeIndex == primeIndex)
                        startIndex = subIndex;
                    else
                        startIndex = -1;

                    int subDistance = SubMenuDistance(toPrimeIndex, startIndex, toSubIndex);
                    NavigationDirections direction = NavigationDirections.AltForward;
                    if (subDistance < 0)
                        direction = NavigationDirections.AltBack;
                    for (int i = 0; i < Mathf.Abs(subDistance); i++)
                        navQueue.Add(direction);
                }

                // autoNavigating blocks MoveInDirection until the queue drains, so swipes cannot
                // add moves into the planned path.
                if (navQueue.Count != 0)
                {
                    autoNavigating = true;
                    StartCoroutine(TransitionToNextMenu(transitionOptions));
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Transitions from a primary or sub menu and gives control over a menu group not in the navigation system.
        /// Uses default transition settings. Will not transition if the menu manager is currently transitioning.
        /// </summary>
        /// <param name="menu">Menu to transition to.</param>
        public void OpenExtraMenu(ExtraRMenu menu)
        {
            if (!transitioning)
                StartCoroutine(ExtraMenuTransitions(menu));
        }

        /// <summary>
        /// Closes the current extra menu and transitions back to the current socket menu. Uses default
        /// transition settings.
        /// </summary>
        public void CloseExtraMenu()
        {
            if (!transitioning)
                StartCoroutine(ExtraMenuTransitions(null));
        }

        #endregion

        #region Internal Navigation methods

        /// <summary>
        /// Gets next menu in the specified direction, skipping disabled menus. Keeps track
        /// of index values for sub and primary menus.
        /// </summary>
        /// <param name="direction">Primary or sub menu?</param>
        private AbstractRMenu GetNextMenu(NavigationDirections direction, out int nextPrimaryIndex,
            out int nextSubIndex)
        {
            nextPrimaryIndex = primeIndex;
            nextSubIndex = subIndex;

            if (currentExtra != null)
            {
                if (!currentExtra.canUseInputToReturn)
                    return null;
                else
                {
                    // Same return direction rule as in CanNavigateInDirection. When it matches,
                    // the target is the menu that was active beneath the extra, with unchanged
                    // indices, so TransitionToNextMenu only needs to hide the extra.
                    NavigationDirections returnDirection = NavigationDirections.Alt;
                    if (activeMenu is SubRMenu)
                        returnDirection = NavigationDirections.Main;

                    if (currentExtra.transitionDirection == ExtraRMenu.Direction.Forward)
                        returnDirection &= ~NavigationDirections.Forward;
                    else
                        returnDirection &= ~NavigationDirections.Back;

                    if (direction == returnDirection)
                    {
                        nextPrimaryIndex = primeIndex;
                        nextSubIndex = subIndex;
                        return activeMenu;
                    }
                    else
                        return null;
                }
            }
            else if ((NavigationDirections.Main & direction) == direction)
            {
                if (!menuSettings.subToNextPrimary && (activeMenu is SubRMenu))
                    return null;
                else if (menuSettings.primaryMenus.Count == 1)
                    return null;

                // Any move on the primary axis lands on a primary menu, so the sub index resets to
                // -1 even when starting from a sub menu.
                nextSubIndex = -1;
                if (direction == NavigationDirections.MainForward)
                {
                    //Check for valid primary menu from the cur index to the high end.
                    int index = primeIndex + 1;
                    while (index != primeIndex)
                    {
                        // This nested if without braces pairs the else with the inner if: break
                        // happens when wrap is off or would land back on the start. The same shape
                        // is repeated in the other three scans below.
                        if (index == menuSettings.primaryMenus.Count)
                            if (menuSettings.primaryMenuWrap && (primeIndex != 0))
                                index = 0;
                            else
                                break;

                        if (menuSettings.primaryMenus[index].menuActive)
                        {
                            nextPrimaryIndex = index;
                            return menuSettings.primaryMenus[index];
                        }

                        index++;
                    }
                    return null;
                }
                else
                {
                    //Check for valid primary menu from the cur index to the low end.
                    int index = primeIndex - 1;
                    while (index != primeIndex)
                    {
                        if (index == -1)
                            if (menuSettings.primaryMenuWrap && (primeIndex != menuSettings.primaryMenus.Count - 1))
                                index = menuSettings.primaryMenus.Count - 1;
                            else
                                break;

                        if (menuSettings.primaryMenus[index].menuActive)
                        {
                            nextPrimaryIndex = index;
                            return menuSettings.primaryMenus[index];
                        }

                        index--;
                    }
                    return null;
                }
            }
            else
            {
                // This relies on primeIndex being valid. A primary with no sub menus has no Alt
                // movement at all, not even a return to itself.
                if (menuSettings.primaryMenus[primeIndex].subMenus.Count == 0)
                    return null;
                if (direction == NavigationDirections.AltForward)
                {
                    //Check for valid sub menu or return to primary from the cur index to the high end.
                    int index = subIndex + 1;
                    while (index != subIndex)
                    {
                        if (index == menuSettings.primaryMenus[primeIndex].subMenus.Count)
                            if (menuSettings.subMenuWrap && (subIndex != -1))
                                index = -1;
                            else
                                break;

                        // Reaching slot -1 means returning to the column's primary menu. Its sub
                        // index is -1.
                        if (index == -1)
                        {
                            nextSubIndex = index;
                            return menuSettings.primaryMenus[primeIndex];
                        }

                        if (menuSettings.primaryMenus[primeIndex].subMenus[index].menuActive)
                        {
                            nextSubIndex = index;
                            return menuSettings.primaryMenus[primeIndex].subMenus[index];
                        }

                        index++;
                    }
                    return null;
                }
                else
                {
                    //Check for valid sub menu or return to primary from the cur index to the low end.
                    int index = subIndex - 1;
                    while (index != subIndex)
                    {
                        if (index == -2)
                            if (menuSettings.subMenuWrap)
                                index = menuSettings.primaryMenus[primeIndex].subMenus.Count - 1;
                            else
                                break;

                        if (index == -1)
                        {
                            nextSubIndex = index;
                            return menuSettings.primaryMenus[primeIndex];
                        }

                        if (menuSettings.primaryMenus[primeIndex].subMenus[index].menuActive)
                        {
                            nextSubIndex = index;
                            return menuSettings.primaryMenus[primeIndex].subMenus[index];
                        }

                        index--;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Works through all valid transitions in the navigation queue, disabling raycasting until
        /// the queue is empty.
        /// </summary>
        /// <param name="transitionOptions">Transition options to change the transition behavior</param>
        private IEnumerator TransitionToNextMenu(RTransitionOptions transitionOptions)
        {
            RTransitionOptions requestedOptions = transitionOptions;
            while (navQueue.Count > 0)
            {
                int nextPrimeIndex = primeIndex;
                int nextSubIndex = subIndex;
                // GetNextMenu only reads the first queued move and leaves the queue untouched; the
                // move is removed after its transition finishes, so anything queued meanwhile runs
                // in order on later passes of this loop.
                AbstractRMenu nextMenu = GetNextMenu(navQueue[0], out nextPrimeIndex,
                    out nextSubIndex);

                if (nextMenu != null)
                {
                    transitioning = true;
                    screenManager.DisableRaycasting();

                    // With TransitionTypes.None, the per-step options come from the settings. An
                    // extra menu takes priority, then any move into or out of a sub menu within
                    // the same column, then the primary options. Options passed in with a real
                    // type are kept for every step.
                    transitionOptions = requestedOptions;
                    if (transitionOptions.transitionType == TransitionTypes.None)
                    {
                        if (!transitionSettings.skipNavTransitions)
                        {
                            if (currentExtra != null)
                                transitionOptions = transitionSettings.extraMenuTransitionOptions;
                            else if ((nextMenu is SubRMenu) ||
                                ((activeMenu is SubRMenu) && (nextMenu == menuSettings.primaryMenus[primeIndex])))
                                transitionOptions = transitionSettings.subMenuTransitionOptions;
                            else
                                transitionOptions = transitionSettings.primaryMenuTransitionOptions;
                        }
                    }

                    // The push back happens before each step, but the matching ReturnScreenForward
                    // runs once, after the whole queue. Several queued steps therefore stay pushed
                    // back until the last one lands.
                    if (transitionSettings.pushBackWhileNavigating && (transitionOptions.transitionType != TransitionTypes.None))
                        yield return StartCoroutine(screenManager.PushScreenBack());

                    // The target is placed on the transition screen and activated before the
                    // animation starts, so it is visible while it moves in. The old menu is hidden
                    // only once the transition coroutine has finished.
                    screenManager.SetToTransitionScreen(nextMenu.transform);
                    nextMenu.gameObject.SetActive(true);

                    yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions,
                        menuSettings.menuOrientation.NavigationToDirection(navQueue[0])));

                    // Leaving an extra menu hides the extra and keeps activeMenu, because
                    // activeMenu is still the last primary or sub menu. In every other case the
                    // old active menu is hidden.
                    if (currentExtra != null)
                    {
                        currentExtra.gameObject.SetActive(false);
                        currentExtra = null;
                        ActiveMenuChangedEvent.Invoke();
                    }
                    else
                        activeMenu.gameObject.SetActive(false);

                    // The indices are committed only after the animation has finished.
                    // CanNavigateInDirection and GetNextMenu keep seeing the old position for the
                    // whole transition.
                    primeIndex = nextPrimeIndex;
                    subIndex = nextSubIndex;
                    screenManager.SetToPrimaryScreen(nextMenu.transform);
                    activeMenu = nextMenu;

                    navQueue.RemoveAt(0);
                }
                else
                    navQueue.Clear();
            }
            // This is the single point where the screen comes forward, raycasting comes back and
            // autoNavigating is cleared. It runs even when the queue was emptied without a move,
            // so a pass that started with an invalid move still leaves raycasting on.
            if (transitionSettings.pushBackWhileNavigating)
                yield return StartCoroutine(screenManager.ReturnScreenForward());
            screenManager.EnableRaycasting();
            transitioning = false;
            autoNavigating = false;
        }

        /// <summary>
        /// Performs a transition and hides the active menu.
        /// </summary>
        /// <param name="menu">target menu</param>
        private IEnumerator TransitionToMenu(AbstractRMenu menu)
        {
            // These three overloads use includeInactive = true, so GoToMenu can jump to a disabled
            // menu that step-by-step navigation would skip.
            if (menu == null || menu == activeMenu)
                yield break;

            int nextPrimaryIndex;
            int nextSubIndex;

            if (!FindMenuInNavigationSystem(menu, true, out nextPrimaryIndex, out nextSubIndex))
                yield break;

            transitioning = true;
            screenManager.DisableRaycasting();

            RTransitionOptions transitionOptions = new RTransitionOptions(TransitionTypes.None, 1);
            ScreenDirections direction = ScreenDirections.Right;
            if (!transitionSettings.skipNavTransitions)
            {
                if ((menu is SubRMenu) ||
                    ((activeMenu is SubRMenu) && (menu == menuSettings.primaryMenus[primeIndex])))
                    transitionOptions = transitionSettings.subMenuTransitionOptions;
                else
                    transitionOptions = transitionSettings.primaryMenuTransitionOptions;
            }

            // The direction is only computed when an animation will play. A None transition has no
            // visible direction, so Right is used as the placeholder.
            if (transitionOptions.transitionType != TransitionTypes.None)
                direction = CalculateBestDirection(menu, nextPrimaryIndex, nextSubIndex);

            screenManager.SetToTransitionScreen(menu.transform);
            menu.gameObject.SetActive(true);

            yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions,
                direction));

            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }
            else
                activeMenu.gameObject.SetActive(false);

            primeIndex = nextPrimaryIndex;
            subIndex = nextSubIndex;
            screenManager.SetToPrimaryScreen(menu.transform);
            screenManager.EnableRaycasting();
            activeMenu = menu;
            transitioning = false;
        }

        /// <summary>
        /// Performs a transition and hides the active menu, using the specified transition options.
        /// </summary>
        /// <param name="menu">new active menu</param>
        /// <param name="transitionOptions">transition options to use</param>
        private IEnumerator TransitionToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions)
        {
            if (menu == null || menu == activeMenu)
                yield break;

            int nextPrimaryIndex;
            int nextSubIndex;

            if (!FindMenuInNavigationSystem(menu, true, out nextPrimaryIndex, out nextSubIndex))
                yield break;

            transitioning = true;
            screenManager.DisableRaycasting();

            ScreenDirections direction = ScreenDirections.Right;
            if (transitionOptions.transitionType != TransitionTypes.None)
                direction = CalculateBestDirection(menu, nextPrimaryIndex, nextSubIndex);

            screenManager.SetToTransitionScreen(menu.transform);
            menu.gameObject.SetActive(true);

            yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions,
                direction));

            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }
            else
                activeMenu.gameObject.SetActive(false);

            primeIndex = nextPrimaryIndex;
            subIndex = nextSubIndex;
            screenManager.SetToPrimaryScreen(menu.transform);
            screenManager.EnableRaycasting();
            activeMenu = menu;
            transitioning = false;
        }

        /// <summary>
        /// Performs a transition and hides the active menu, using the specified transition options and
        /// screen direction.
        /// </summary>
        /// <param name="menu">new active menu</param>
        /// <param name="transitionOptions">transition options to use</param>
        /// <param name="direction">screen transition direction</param>
        private IEnumerator TransitionToMenu(AbstractRMenu menu, RTransitionOptions transitionOptions,
            ScreenDirections direction)
        {
            if (menu == null || menu == activeMenu)
                yield break;

            int nextPrimaryIndex;
            int nextSubIndex;

            if (!FindMenuInNavigationSystem(menu, true, out nextPrimaryIndex, out nextSubIndex))
                yield break;

            transitioning = true;
            screenManager.DisableRaycasting();

            screenManager.SetToTransitionScreen(menu.transform);
            menu.gameObject.SetActive(true);

            yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions,
                direction));

            if (currentExtra != null)
            {
                currentExtra.gameObject.SetActive(false);
                currentExtra = null;
            }
            else
                activeMenu.gameObject.SetActive(false);

            primeIndex = nextPrimaryIndex;
            subIndex = nextSubIndex;
            screenManager.SetToPrimaryScreen(menu.transform);
            screenManager.EnableRaycasting();
            activeMenu = menu;
            transitioning = false;
        }

        /// <summary>
        /// Handles transitions from a primary or sub menu to an extra menu. If no menu is given, closes the
        /// current extra menu with the inverse transition.
        /// </summary>
        /// <param name="menu">extra menu to open, or null to close the current one</param>
        private IEnumerator ExtraMenuTransitions(ExtraRMenu menu = null)
        {
            if (menu == null && currentExtra == null)
                yield break;

            transitioning = true;
            screenManager.DisableRaycasting();

            RTransitionOptions transitionOptions;
            if (transitionSettings.skipNavTransitions)
                transitionOptions = new RTransitionOptions(TransitionTypes.None, 1);
            else
                transitionOptions = transitionSettings.extraMenuTransitionOptions;

            // The extra menu axis is the one the active menu does not move on: Alt for a primary
            // menu and Main for a sub menu. The masks then keep one half of that axis.
            NavigationDirections direction = NavigationDirections.Alt;
            if (activeMenu is SubRMenu)
                direction = NavigationDirections.Main;

            // Closing uses the inverse of the opening direction. A Forward extra opens with the
            // Forward half, so it closes with the Back half, and the reverse for a Back extra.
            if (menu == null)
            {
                if (currentExtra.transitionDirection == ExtraRMenu.Direction.Forward)
                    direction &= ~NavigationDirections.Forward;
                else
                    direction &= ~NavigationDirections.Back;

                // When closing, activeMenu was hidden while the extra was open, so it is re-shown
                // on the transition screen before the animation starts.
                screenManager.SetToTransitionScreen(activeMenu.transform);
                activeMenu.gameObject.SetActive(true);
            }
            else
            {
                if (menu.transitionDirection == ExtraRMenu.Direction.Forward)
                    direction &= ~NavigationDirections.Back;
                else
                    direction &= ~NavigationDirections.Forward;

                screenManager.SetToTransitionScreen(menu.transform);
                menu.gameObject.SetActive(true);
            }

            yield return StartCoroutine(screenManager.ScreenTransition(transitionOptions,
                menuSettings.menuOrientation.NavigationToDirection(direction)));

            if (menu == null)
            {
                currentExtra.gameObject.SetActive(false);
                screenManager.SetToPrimaryScreen(activeMenu.transform);
                currentExtra = null;
            }
            else
            {
                // Opening one extra while another is already open replaces it directly. activeMenu
                // stays hidden underneath and keeps its indices.
                if (currentExtra != null)
                    currentExtra.gameObject.SetActive(false);
                else
                    activeMenu.gameObject.SetActive(false);
                screenManager.SetToPrimaryScreen(menu.transform);
                currentExtra = menu;
            }

            // This is raised here because the activeMenu setter is not used for extra menus, so
            // listeners still hear about both opening and closing.
            ActiveMenuChangedEvent.Invoke();
            screenManager.EnableRaycasting();
            transitioning = false;
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Finds the desired menu and returns true if the menu is a part of the navigation system.
        /// </summary>
        /// <param name="menu">menu to locate</param>
        /// <param name="includeInactive">also find menus that are not active</param>
        private bool FindMenuInNavigationSystem(AbstractRMenu menu, bool includeInactive)
        {
            if (menu == null)
                return false;

            // This checks the type first, so primaries are only compared against primaries and sub
            // menus against sub menus. An inactive primary also hides all of its sub menus when
            // includeInactive is false.
            bool isPrimaryMenu = menu is PrimaryRMenu;

            foreach (PrimaryRMenu pMenu in menuSettings.primaryMenus)
            {
                if (!includeInactive && !pMenu.menuActive)
                    continue;
                if (isPrimaryMenu)
                {
                    if (menu == pMenu)
                        return true;
                }
                else
                {
                    foreach (SubRMenu sMenu in pMenu.subMenus)
                    {
                        if (!includeInactive && !sMenu.menuActive)
                            continue;
                        if (menu == sMenu)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the desired menu and returns true if the menu is a part of the navigation system.
        /// If the menu is found in the navigation system will set the primaryIndex and subIndex values,
        /// appropriately. If the menu is a primary menu subIndex will be -1.
        /// </summary>
        /// <param name="menu">menu to locate</param>
        /// <param name="includeInactive">also find menus that are not active</param>
        /// <param name="primaryIndex">primary index if found</param>
        /// <param name="subIndex">sub index if found</param>
        private bool FindMenuInNavigationSystem(AbstractRMenu menu, bool includeInactive,
            out int primaryIndex, out int subIndex)
        {
            primaryIndex = -1;
            subIndex = -1;

            if (menu == null)
                return false;

            bool isPrimaryMenu = menu is PrimaryRMenu;

            for (int i = 0; i < menuSettings.primaryMenus.Count; i++)
            {
                if (!includeInactive && !menuSettings.primaryMenus[i].menuActive)
                    continue;
                if (isPrimaryMenu)
                {
                    if (menu == menuSettings.primaryMenus[i])
                    {
                        primaryIndex = i;
                        return true;
                    }
                }
                else
                {
                    for (int j = 0; j < menuSettings.primaryMenus[i].subMenus.Count; j++)
                    {
                        if (!includeInactive && !menuSettings.primaryMenus[i].subMenus[j].menuActive)
                            continue;
                        if (menu == menuSettings.primaryMenus[i].subMenus[j])
                        {
                            primaryIndex = i;
                            subIndex = j;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the user can navigate to the specified menu or not. Checks to ensure that the
        /// menu is not already the active one, that it is active and a part of the navigation system. Can not
        /// navigate if an extra menu is open or if currently transitioning.
        /// </summary>
        private bool CanNavigateToMenu(AbstractRMenu menu)
        {
            if (transitioning)
                return false;
            if (activeMenu == menu)
                return false;
            // This dereferences menu, so a null argument throws here and not in
            // FindMenuInNavigationSystem.
            if (!menu.menuActive)
                return false;
            if (currentExtra != null)
                return false;
            if (FindMenuInNavigationSystem(menu, false))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Calculate the best direction for forced transition.
        /// </summary>
        private ScreenDirections CalculateBestDirection(AbstractRMenu toMenu, int toPrime, int toSub)
        {
            AbstractRMenu fromMenu = activeMenu;
            int fromPrime = primeIndex;
            int fromSub = subIndex;

            NavigationDirections direction = NavigationDirections.MainForward;
            bool toPrimary = toMenu is PrimaryRMenu;
            bool fromPrimary = fromMenu is PrimaryRMenu;

            // For a jump between primaries with wrap on, the direction follows the shorter counted
            // path. Without wrap it follows index order.
            if (toPrimary && fromPrimary)
            {
                if (menuSettings.primaryMenuWrap)
                {
                    int distance = PrimeMenuDistance(fromPrime, toPrime);
                    if (distance < 0)
                        direction = NavigationDirections.MainBack;
                }
                else
                {
                    if (toPrime < fromPrime)
                        direction = NavigationDirections.MainBack;
                }
            }
            else if (toPrimary && !fromPrimary)
            {
                // Going from a sub menu to its own primary goes back along Alt. Going to a primary
                // in another column follows the Main axis by index order, and the default of
                // MainForward covers higher indices.
                if (fromPrime == toPrime)
                    direction = NavigationDirections.AltBack;
                else if (toPrime < fromPrime)
                    direction = NavigationDirections.MainBack;
            }
            else if (!toPrimary && fromPrimary)
            {
                // Entering a sub menu from a primary always slides forward on the Alt axis, even
                // for the primary's last sub menu.
                direction = NavigationDirections.AltForward;
            }
            else if (!toPrimary && !fromPrimary)
            {
                if (fromPrime == toPrime)
                {
                    if (menuSettings.subMenuWrap)
                    {
                        // This passes preferForward = false, so a tie in wrapped sub menu distance
                        // animates backward. NavigateToMenu instead breaks ties forward.
                        int distance = SubMenuDistance(fromPrime, fromSub, toSub, false);
                        if (distance < 0)
                            direction = NavigationDirections.AltBack;
                        else
                            direction = NavigationDirections.AltForward;
                    }
                    else
                        direction = ((toSub > fromSub) ? NavigationDirections.AltForward : NavigationDirections.AltBack);
                }
                else if (toPrime < fromPrime)
                    direction = NavigationDirections.MainBack;
            }

            return menuSettings.menuOrientation.NavigationToDirection(direction);
        }

        /// <summary>
        /// Gets the distance between two primary menus, negative distance means distance from
        /// end to the start index (towards the lower index, inclusive), positive distance means
        /// distance from the start index to the end (towards the higher index, inclusive). The preferForward
        /// parameter is used to determine which way to count the distance if menus with dynamic state change
        /// have the same number of enabled peers in each direction. If preferForward is true, the distance will
        /// be counting forwards towards the higher indices.
        /// </summary>
        /// <param name="startIndex">Starting index for distance calculation.</param>
        /// <param name="endIndex">Ending index for distance calculation.</param>
        /// <param name="preferForward">If there are the same number of enabled peers in each direction, which
        /// direction should be preferred? If true, will be prefer the higher index as a positive number.
        /// </param>
        /// <param name="includeDisabled">should the manager be naive to the current state of the menus</param>
        private int PrimeMenuDistance(int startIndex, int endIndex, bool preferForward = true,
            bool includeDisabled = false)
        {
            // This returns zero for equal indices, for fewer than two menus, and for any index out
            // of range. A caller that queues Abs(distance) moves then queues nothing.
            if (startIndex == endIndex ||
                menuSettings.primaryMenus.Count < 2)
                return 0;
            else if (startIndex <= -1 || endIndex <= -1)
            {
                Debug.Log("Index out of range.");
                return 0;
            }
            else if (startIndex >= menuSettings.primaryMenus.Count || endIndex >= menuSettings.primaryMenus.Count)
            {
                Debug.Log("Index out of range.");
                return 0;
            }
            else if (menuSettings.primaryMenuWrap)
            {
                int towardsZero = 0;
                int towardsEnd;

                int index = startIndex;
                // The do-while counts the end menu itself, so a distance measures steps up to and
                // including the target. Disabled menus in between are not counted unless
                // includeDisabled is set, which matches one queued move per enabled menu passed.
                do
                {
                    index--;
                    if (index <= -1)
                        index = menuSettings.primaryMenus.Count - 1;

                    // Example with 5 menus that are all active, going from index 1 to 4:
                    // towardsZero counts 0, 4 = 2 and towardsEnd counts 2, 3, 4 = 3. The shorter
                    // path wins, giving -2, or two MainBack moves.
                    if (menuSettings.primaryMenus[index].menuActive | includeDisabled)
                        towardsZero++;
                }
                while (index != endIndex);

                towardsEnd = 0;

                index = startIndex;
                do
                {
                    index++;
                    if (index == menuSettings.primaryMenus.Count)
                        index = 0;

                    if (menuSettings.primaryMenus[index].menuActive | includeDisabled)
                        towardsEnd++;
                }
                while (index != endIndex);

                // On a tie, preferForward returns the positive count. Otherwise the tie goes to
                // the negative count.
                if (preferForward)
                    return (towardsEnd <= towardsZero) ? towardsEnd : (-1 * towardsZero);
                else
                    return (towardsEnd < towardsZero) ? towardsEnd : (-1 * towardsZero);
            }
            else
            {
                int distance = 0;
                if (endIndex > startIndex)
                {
                    for (int i = startIndex + 1; i <= endIndex; i++)
                        if (menuSettings.primaryMenus[i].menuActive | includeDisabled)
                            distance++;
                    return distance;
                }
                else
                {
                    for (int i = startIndex - 1; i >= endIndex; i--)
                        if (menuSettings.primaryMenus[i].menuActive | includeDisabled)
                            distance++;
                    return (-1 * distance);
                }
            }
        }

        /// <summary>
        /// Gets the distance between two sub menus, negative distance means distance from
        /// end to the start index (towards the lower index, inclusive), positive distance means
        /// distance from the start index to the end (towards the higher index, inclusive). A startIndex of
        /// -1 is acceptable to get the distance from the primary menu to any sub menu. The preferForward
        /// parameter is used to determine which way to count the distance if menus with dynamic state change
        /// have the same number of enabled peers in each direction. If preferForward is true, the distance will
        /// be counting forwards towards the higher indices.
        /// </summary>
        /// <param name="startIndex">Starting index for distance calculation.</param>
        /// <param name="endIndex">Ending index for distance calculation.</param>
        /// <param name="preferForward">If there are the same number of enabled peers in each direction, which
        /// direction should be preferred? If true, will be prefer the higher index as a positive number.
        /// </param>
        /// <param name="includeDisabled">should the manager be naive to the current state of the menus</param>
        private int SubMenuDistance(int primaryIndex, int startIndex, int endIndex, bool preferForward = true,
            bool includeDisabled = false)
        {
            // This always measures inside the column of primaryIndex, so both indices
            // must belong to that column.
            List<SubRMenu> subMenus = menuSettings.primaryMenus[primaryIndex].subMenus;
            if (startIndex == endIndex || subMenus.Count < 1)
                return 0;
            else if (startIndex < -1 || endIndex < -1)
            {
                Debug.Log("Index out of range.");
                return 0;
            }
            else if (startIndex >= subMenus.Count || endIndex >= subMenus.Count)
            {
                Debug.Log("Index out of range.");
                return 0;
            }
            else if (menuSettings.subMenuWrap)
            {
                int towardsZero = 0;
                int towardsEnd;

                int index = startIndex;
                do
                {
                    index--;
                    // Wrapping here includes slot -1, the primary, so the ring has Count + 1
                    // stops. Example with 3 sub menus going from 2 back to 0: 1 and 0 give
                    // towardsZero = 2, while -1 and 0 give towardsEnd = 2, and the tie favours the
                    // forward count of 2.
                    if (index < -1)
                        index = subMenus.Count - 1;

                    // Because && binds tighter than |, this reads as index == -1 or (menuActive |
                    // includeDisabled). The primary slot always counts.
                    if ((index == -1) || subMenus[index].menuActive | includeDisabled)
                        towardsZero++;
                }
                while (index != endIndex);

                towardsEnd = 0;

                index = startIndex;
                do
                {
                    index++;
                    if (index == subMenus.Count)
                        index = -1;

                    if ((index == -1) || subMenus[index].menuActive | includeDisabled)
                        towardsEnd++;
                }
                while (index != endIndex);

                if (preferForward)
                    return (towardsEnd <= towardsZero) ? towardsEnd : (-1 * towardsZero);
                else
                    return (towardsEnd < towardsZero) ? towardsEnd : (-1 * towardsZero);
            }
            else
            {
                int distance = 0;
                if (endIndex > startIndex)
                {
                    // The forward count never includes -1, because the loop starts above
                    // startIndex and startIndex is at least -1.
                    for (int i = startIndex + 1; i <= endIndex; i++)
                    {
                        if (subMenus[i].menuActive | includeDisabled)
                            distance++;
                    }
                    return distance;
                }
                else
                {
                    for (int i = startIndex - 1; i >= endIndex; i--)
                    {
                        if ((i == -1) || subMenus[i].menuActive | includeDisabled)
                            distance++;
                    }
                    return (-1 * distance);
                }
            }
        }

        #endregion

        #endregion

        #region Input Handling

        /// <summary>
        /// Checks to see if the user clicked or released the mouse or if a touch event
        /// has begun or ended.
        /// </summary>
        private void DetectInput()
        {
            bool buttonBegin, buttonEnd, buttonHold;

            buttonBegin = Input.GetMouseButtonDown(0);
            buttonEnd = Input.GetMouseButtonUp(0);
            buttonHold = Input.GetMouseButton(0);

            if (buttonBegin)
            {
                swipeStartPos = Input.mousePosition;
                swipeStartTime = Time.time;
            }
            else if (buttonEnd)
            {
                bool validSwipe = false;

                // The start position is reset to zero whenever the button is up. A zero start
                // marks "no press seen", so a release without a recorded press is ignored. A press
                // that began exactly at pixel (0,0) is ignored as well.
                if ((Time.time <= swipeStartTime + inputSettings.swipeMaxDelay) &&
                    (swipeStartPos != Vector2.zero))
                    validSwipe = true;

                if (validSwipe)
                {
                    float deltaY = (new Vector3(0, Input.mousePosition.y, 0) -
                        new Vector3(0, swipeStartPos.y, 0)).magnitude;
                    float deltaX = (new Vector3(Input.mousePosition.x, 0, 0) -
                        new Vector3(swipeStartPos.x, 0, 0)).magnitude;

                    // The threshold scales with the longer screen side. For example, a 1920x1080
                    // screen with fraction 0.1 needs a swipe of more than 192 pixels.
                    float minSwipeLength = inputSettings.screenSwipeFraction * ((Screen.width > Screen.height) ?
                        Screen.width : Screen.height);

                    // The dominant axis wins, and an exactly diagonal swipe where deltaX equals
                    // deltaY triggers nothing.
                    if ((deltaY > deltaX) && (deltaY > minSwipeLength))
                    {
                        float sign = Mathf.Sign(Input.mousePosition.y - swipeStartPos.y);
                        // Dragging upward moves toward the Down screen direction, and dragging
                        // right moves toward Left. The content follows the finger, so the new menu
                        // comes from the opposite side.
                        if (sign > 0)
                            MoveInDirection(ScreenDirections.Down);
                        else
                            MoveInDirection(ScreenDirections.Up);
                    }
                    else if ((deltaX > deltaY) && (deltaX > minSwipeLength))
                    {
                        float sign = Mathf.Sign(Input.mousePosition.x - swipeStartPos.x);
                        if (sign > 0)
                            MoveInDirection(ScreenDirections.Left);
                        else
                            MoveInDirection(ScreenDirections.Right);
                    }
                }
            }
            else if (!buttonHold)
                swipeStartPos = Vector2.zero;
        }

        #endregion

        #region System Events

        /// <summary>
        /// Called when the menu system is activated. Use this event to trigger any behavior that
        /// should accompany the opening of the menu system.
        /// </summary>
        [HideInInspector]
        public UnityEvent MenuSystemOpenedEvent = new UnityEvent();

        /// <summary>
        /// Called when the menu system is closed. Use this event to trigger any behavior that should
        /// accompany the closing of the menu system.
        /// </summary>
        [HideInInspector]
        public UnityEvent MenuSystemClosedEvent = new UnityEvent();

        /// <summary>
        /// Called when the menu system has been set to transitioning. Use this event to prevent input or animations from within
        /// interfering with the transition process.
        /// </summary>
        [HideInInspector]
        public UnityEvent TransitionStartedEvent = new UnityEvent();

        /// <summary>
        /// Called when the menu system has returned to non-transitioning. Use this event to re-enable any behavior
        /// that should be suspended while the system is moving from one menu to another.
        /// </summary>
        [HideInInspector]
        public UnityEvent TransitionEndedEvent = new UnityEvent();

        /// <summary>
        /// Called when the active menu has been changed. This only applies when the active menu changes to a different
        /// menu, not when the active menu is deactivated. This event is also invoked when an Extra menu is
        /// opened or closed, so remember to verify if the active menu is the extra menu or not before relying
        /// on this event. This event is not invoked when the active menu is disabled.
        /// </summary>
        [HideInInspector]
        public UnityEvent ActiveMenuChangedEvent = new UnityEvent();

        /// <summary>
        /// Called whenever scripted changes have been made to the navigation system, such as menu elements
        /// being enabled/disabled, and also by other property changes.
        /// </summary>
        [HideInInspector]
        public UnityEvent MenuDataChangedEvent = new UnityEvent();

        /// <summary>
        /// Base class for the groups of settings that are linked to the menu manager.
        /// </summary>
        public class InternalSettings
        {
            protected RMenuManager parent;

            /// <summary>
            /// Call this during initial setup activity to link this internal settings instance to the main
            /// manager settings class.
            /// </summary>
            /// <param name="parent">main manager instance</param>
            public void SetParent(RMenuManager parent)
            {
                this.parent = parent;
            }
        }

        /// <summary>
        /// Settings related to the menu order and navigation.
        /// </summary>
        [System.Serializable]
        public class MenuSettings : InternalSettings
        {
            [TooltipAttribute("List of primary menus. If the menu direction is primarily horizontal, these " +
                "are the horizontal menus, etc...")]
            public List<PrimaryRMenu> primaryMenus = new List<PrimaryRMenu>();

            [TooltipAttribute("The orientation that the primary menus are set to transition. The sub-menus " +
                "will automatically be set to the opposite orientation.")]
            [SerializeField]
            private MenuOrientation _menuOrientation = MenuOrientation.Horizontal;

            /// <summary>
            /// The orientation that the primary menus are set to transition. The sub-menus will automatically
            /// be set to the opposite orientation.
            /// <para>
            /// Invokes <see cref="MenuDataChangedEvent"/>.
            /// </para>
            /// </summary>
            public MenuOrientation menuOrientation
            {
                get
                {
                    return _menuOrientation;
                }
                set
                {
                    if (value != _menuOrientation)
                    {
                        _menuOrientation = value;
                        // Parent is null until SetParent runs in Awake. Changes made earlier, such
                        // as from the inspector, raise no event.
                        if (parent)
                            parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }

            [TooltipAttribute("Allows the primary menus to go from the last to the first menu and vice-versa, " +
                "wrapping around the total range.")]
            [SerializeField]
            private bool _primaryMenuWrap = true;

            /// <summary>
            /// Allows the primary menus to go from the last to the first menu and vice-versa, wrapping
            /// around the total range.
            /// <para>
            /// Invokes <see cref="MenuDataChangedEvent"/>.
            /// </para>
            /// </summary>
            public bool primaryMenuWrap
            {
                get
                {
                    return _primaryMenuWrap;
                }
                set
                {
                    if (value != _primaryMenuWrap)
                    {
                        _primaryMenuWrap = value;
                        if (parent)
                            parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }

            [TooltipAttribute("Allows the sub menus to go from the last to the first menu and vice-versa, " +
                "wrapping around the total range.")]
            [SerializeField]
            private bool _subMenuWrap = false;

            /// <summary>
            /// Allows the sub menus to go from the last to the first menu and vice-versa, wrapping around
            /// the total range.
            /// <para>
            /// Invokes <see cref="MenuDataChangedEvent"/>.
            /// </para>
            /// </summary>
            public bool subMenuWrap
            {
                get
                {
                    return _subMenuWrap;
                }
                set
                {
                    if (value != _subMenuWrap)
                    {
                        _subMenuWrap = value;
                        if (parent)
                            parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }

            [TooltipAttribute("Allows navigation from submenus to neighboring primary menus without " +
                "returning to the current primary menu first. Can be disorienting.")]
            [SerializeField]
            private bool _subToNextPrimary = false;

            /// <summary>
            /// Allows navigation from submenus to neighboring primary menus without returning to the current
            /// primary menu first. Can be disorienting.
            /// <para>
            /// Invokes <see cref="MenuDataChangedEvent"/>.
            /// </para>
            /// </summary>
            public bool subToNextPrimary
            {
                get
                {
                    return _subToNextPrimary;
                }
                set
                {
                    // This compares against the property, which reads the same field, so it
                    // behaves like the other setters.
                    if (value != subToNextPrimary)
                    {
                        _subToNextPrimary = value;
                        if (parent)
                            parent.MenuDataChangedEvent.Invoke();
                    }
                }
            }

            [TooltipAttribute("A primary menu to use as the navigational starting point. If empty, simply " +
                "starts with the first menu in the list.")]
            public PrimaryRMenu defaultPrimaryMenu = null;
        }

        /// <summary>
        /// Settings related to input handling by the menu manager.
        /// </summary>
        [System.Serializable]
        public class InputSettings : InternalSettings
        {
            [TooltipAttribute("If enabled, allows this script to detect mouse and touchscreen input.")]
            [SerializeField]
            private bool _detectSwipes = true;

            /// <summary>
            /// If enabled, allows this script to detect mouse and touchscreen input. Disabling this setting
            /// will still allow for full manual control of the menu system through the scripting API.
            /// </summary>
            public bool detectSwipes
            {
                get
                {
                    return _detectSwipes;
                }
                set
                {
                    _detectSwipes = value;
                }
            }

            /// <summary>
            /// The range limits the fraction of the longer screen side, which sets the minimum
            /// swipe length DetectInput accepts.
            /// </summary>
            [TooltipAttribute("Minimum distance across the screen to be considered a swipe. Based on the " +
                "greater of the width or height for the current resolution.")]
            [Range(0.05f, 0.5f)]
            public float screenSwipeFraction = 0.1f;

            [TooltipAttribute("Maximum delay in seconds between touching the screen and stopping to be " +
                "considered a swipe.")]
            [Range(0.2f, 2f)]
            public float swipeMaxDelay = 0.6f;
        }

        /// <summary>
        /// Settings related to menu transitions in the navigation system.
        /// </summary>
        [System.Serializable]
        public class TransitionSettings : InternalSettings
        {
            [TooltipAttribute("Will skip the transition process and move instantly from screen to screen " +
                "while navigating.")]
            [SerializeField]
            private bool _skipNavTransitions = false;

            /// <summary>
            /// Will skip the transition process and move instantly from screen to screen while navigating.
            /// </summary>
            public bool skipNavTransitions
            {
                get
                {
                    return _skipNavTransitions;
                }
                set
                {
                    _skipNavTransitions = value;
                }
            }

            [TooltipAttribute("Will push the screen back while navigating. Helps with distortion near the " +
                "edges of the screen. Will be ignored for some transition types.")]
            [SerializeField]
            private bool _pushBackWhileNavigating = false;

            /// <summary>
            /// Will push the screen back while navigating. Helps with distortion near the edges of the screen.
            /// Will be ignored for some transition types.
            /// </summary>
            public bool pushBackWhileNavigating
            {
                get
                {
                    return _pushBackWhileNavigating;
                }
                set
                {
                    _pushBackWhileNavigating = value;
                }
            }

            [TooltipAttribute("The default transition options for the primary menus, if not overridden.")]
            [SerializeField]
            public RTransitionOptions primaryMenuTransitionOptions = new RTransitionOptions(TransitionTypes.Rotate,
                RotationalTransitionOptions.Rotate30, 1);

            [TooltipAttribute("The default transition options for the sub menus, if not overridden.")]
            [SerializeField]
            public RTransitionOptions subMenuTransitionOptions = new RTransitionOptions(TransitionTypes.Rotate,
                RotationalTransitionOptions.Rotate30, 1);

            [TooltipAttribute("The default transition options for the extra menus, if not overridden.")]
            [SerializeField]
            public RTransitionOptions extraMenuTransitionOptions = new RTransitionOptions(TransitionTypes.Rotate,
                RotationalTransitionOptions.Rotate30, 1);

            /// <summary>
            /// This is the limit checked by MoveInDirection. NavigateToMenu adds moves without
            /// checking it, so a planned path can be longer.
            /// </summary>
            [TooltipAttribute("Maximum number of navigation movements that can be queued at once.")]
            [Range(0, 4)]
            public int navigationQueue = 2;

            [TooltipAttribute("Transitions from fully transparent to fully opaque when the menu system " +
                "is opened.")]
            [SerializeField]
            private bool _systemOpenTransition = true;

            /// <summary>
            /// Transitions from fully transparent to fully opaque when the menu system is opened.
            /// </summary>
            public bool systemOpenTransition
            {
                get
                {
                    return _systemOpenTransition;
                }
                set
                {
                    _systemOpenTransition = value;
                }
            }

            [TooltipAttribute("Transitions from fully opaque to fully transparent when the menu system " +
                "is closed.")]
            [SerializeField]
            private bool _systemCloseTransition = true;

            /// <summary>
            /// Transitions from fully opaque to fully transparent when the menu system is closed.
            /// </summary>
            public bool systemCloseTransition
            {
                get
                {
                    return _systemCloseTransition;
                }
                set
                {
                    _systemCloseTransition = value;
                }
            }
        }

        #endregion

        #region Internals

        private Vector2 swipeStartPos = Vector2.zero;
        private float swipeStartTime = 0f;

        /// <summary>
        /// This is non-null only while an extra menu is shown. activeMenu then still holds the
        /// primary or sub menu underneath.
        /// </summary>
        private ExtraRMenu currentExtra = null;

        private int primeIndex = 0;
        /// <summary>
        /// subIndex is -1 while a primary menu is active. Values from 0 up index that primary's sub
        /// menus.
        /// </summary>
        private int subIndex = -1;

        /// <summary>
        /// This is set only by NavigateToMenu and cleared when the queue drains, and it makes
        /// MoveInDirection ignore input meanwhile.
        /// </summary>
        private bool autoNavigating = false;
        private List<NavigationDirections> navQueue = new List<NavigationDirections>();

        #endregion
    }
}
