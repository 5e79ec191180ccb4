/*
 * Holds a stage's default play-check flag and a StagePlayChecker created by reflection from the
 * given type's parameterless constructor.
 */
namespace GirlsEden.State
{
    using System;
    internal sealed class StageListAttribute : Attribute
    {
        public bool DefaultPlayCheck { get; }
        public StagePlayChecker PlayChecker { get; }
        public StageListAttribute(bool defaultPlayCheck, Type stagePlayCheckerType)
        {
            this.DefaultPlayCheck = defaultPlayCheck;
            this.PlayChecker = (StagePlayChecker)Activator.CreateInstance(stagePlayCheckerType);
        }
    }
}
