namespace strange.extensions.injector.api
{
    public enum InjectionBindingType
    {
        /// <summary>
        /// DEFAULT is 0, so an unset binding type reads as DEFAULT.
        /// </summary>
        DEFAULT,
        SINGLETON,
        VALUE    //Bind against a value directly
    }
}
