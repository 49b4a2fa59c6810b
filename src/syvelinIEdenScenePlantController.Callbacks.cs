/*
 * Adds four callback properties to the partial syvelinIEdenScenePlantController interface, for
 * navigator change, build start, build end and logout. Each is typed by a delegate nested in
 * syvelinEdenScenePlantController.
 */
using syvelin.Eden;

public partial interface syvelinIEdenScenePlantController
{
    // Access
    syvelinEdenScenePlantController.PtrOnNavigatorChangeCallback onNavigatorChangeCallback { get; set; }
    syvelinEdenScenePlantController.PtrOnStartBuildCallback onStartBuildCallback { get; set; }
    syvelinEdenScenePlantController.PtrOnEndBuildCallback onEndBuildCallback { get; set; }
    syvelinEdenScenePlantController.PtrOnLogoutCallback onLogoutCallback { get; set; }
}
