namespace MacroSystem
{
    /// <summary>
    /// One step of a macro. The ListView shows each step by its ToString.
    /// </summary>
    public abstract class MacroCommand
    {
        /// <summary>
        /// Asks the user for the step's settings in its dialog.
        /// </summary>
        public abstract void Configure();

        /// <summary>
        /// Performs the step.
        /// </summary>
        public abstract void Execute();
    }
}
