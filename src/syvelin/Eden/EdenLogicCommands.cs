/*
 * Command-name strings that the logic controller sends and compares in its switches to route acks,
 * commands and returns; each is compared exactly with the cmd text in messages.
 */
using UnityEngine;
using fastJSON;
using syvelin.Eden;


namespace syvelin.Eden
{
	public class EdenLogicCommands
	{
		public const string TimerGet = "timer_get";
		public const string TimerSet = "timer_set";
        public const string TimerGetAll = "timer_getall";
        public const string NavigatorChange = "navigator_change";
		public const string RemoteScenarioSet = "remotescenario_set";
		public const string RemoteScenarioValueGet = "remotescenario_value_get";
		public const string RemoteScenarioValueSet = "remotescenario_value_set";
    }
}
