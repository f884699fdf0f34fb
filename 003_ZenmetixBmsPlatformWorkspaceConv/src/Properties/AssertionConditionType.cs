/*
 * Four conditions with fixed numbers, 0 to 3, that an assertion can check.
 */
namespace Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.Properties {
    public enum AssertionConditionType {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3,
    }
}
