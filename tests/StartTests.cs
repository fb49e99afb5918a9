/*
 * Checks the module's startup state once it has loaded: one domain, per-process setup done, the
 * exit lists present and two locks. DomainUnload then clears this state. A second call leaves the
 * count at 0 and per-process setup off.
 */
using Xunit;

public unsafe class StartTests
{
    [Fact]
    public void ModuleStartsAndUnloadsOnce()
    {
        Assert.Equal(1, Module1.s_domainInitialized);
        Assert.Equal(1, Module1.s_domainCount);
        Assert.True(Module1.s_perProcessInitialized);
        Assert.True(Module1.__onexitbegin_m != null && Module1.__onexitbegin_app_domain != null);
        Assert.True(Module1.IsLockInitialized());
        Assert.Equal(2, Module1.s_lockCount);

        // Null sender and arguments are enough here; the unload reads neither.
        Module1.DomainUnload(null, null);
        Assert.Equal(0, Module1.s_domainCount);
        Assert.Equal(1, Module1.s_domainUnloadStarted);
        Assert.False(Module1.s_perProcessInitialized);
        Assert.True(Module1.__onexitbegin_m == null && Module1.__onexitbegin_app_domain == null);

        Module1.DomainUnload(null, null);
        Assert.Equal(0, Module1.s_domainCount);
        Assert.False(Module1.s_perProcessInitialized);
    }
}
