/*
 * Drives a Bootstrapper subclass whose steps append to a shared journal list, so the order of run
 * and shutdown calls can be compared as strings. The steps are the base ones, then "first" and
 * "second", then any extra steps. A delegate decides whether "second" succeeds, which lets a test
 * fail one run and then let the next Run continue.
 */
using System.Collections.Generic;
using System.Linq;
using daltaTo.Common.Boot;
using daltaTo.Common.Boot.Steps;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class BootstrapperTests
    {
        [Fact]
        public void RunsStepsInOrderAndShutsThemDownInReverse()
        {
            var journal = new List<string>();
            var bootstrapper = new JournalBootstrapper(journal, () => true);

            Assert.True(bootstrapper.Run());
            Assert.True(bootstrapper.Shutdown());

            // Shutdown walks the steps backwards, so "second" shuts down before "first". The base
            // steps add nothing to the journal.
            Assert.Equal(new[] { "run first", "run second", "shut down second", "shut down first" }, journal);
        }

        [Fact]
        public void FailedStepStopsTheRunAndTheNextRunResumesAtIt()
        {
            var journal = new List<string>();
            var secondSucceeds = false;
            var bootstrapper = new JournalBootstrapper(journal, () => secondSucceeds);

            Assert.False(bootstrapper.Run());
            secondSucceeds = true;
            Assert.True(bootstrapper.Run());

            // "first" appears only once. The failed run stops at "second", and the next Run starts
            // again at that step rather than from the beginning.
            Assert.Equal(new[] { "run first", "run second", "run second" }, journal);
        }

        [Fact]
        public void TheNextRunAfterAFailedStepStillInjectsTheKernel()
        {
            var journal = new List<string>();
            var secondSucceeds = false;
            var bootstrapper = new JournalBootstrapper(journal, () => secondSucceeds,
                new KernelInitialisationBootstrapperStep(kernel => journal.Add((kernel == null) ? "no kernel" : "kernel")));

            Assert.False(bootstrapper.Run());
            secondSucceeds = true;
            Assert.True(bootstrapper.Run());

            // The kernel step sits after "second", so it runs only on the retry. Finding "kernel"
            // last shows it still receives a kernel even though that run began partway through the
            // list.
            Assert.Equal("kernel", journal.Last());
        }

        /// <summary>The standard steps followed by two that write to a journal, and any further steps.</summary>
        private class JournalBootstrapper : Bootstrapper
        {
            private readonly List<string> m_Journal;
            private readonly System.Func<bool> m_SecondSucceeds;
            private readonly BootstrapperStep[] m_More;

            public JournalBootstrapper(List<string> journal, System.Func<bool> secondSucceeds, params BootstrapperStep[] more)
            {
                m_Journal = journal;
                m_SecondSucceeds = secondSucceeds;
                m_More = more;
            }

            protected override IEnumerable<BootstrapperStep> CreateSteps()
            {
                // ToList materialises the lazy Concat chain, so enumerating the result twice
                // yields the same JournalStep objects instead of new ones.
                return base.CreateSteps().Concat(new[]
                {
                    new JournalStep(m_Journal, "first", () => true),
                    new JournalStep(m_Journal, "second", m_SecondSucceeds)
                }).Concat(m_More).ToList();
            }
        }

        private class JournalStep : BootstrapperStep
        {
            private readonly List<string> m_Journal;
            private readonly string m_Name;
            private readonly System.Func<bool> m_Succeeds;

            public JournalStep(List<string> journal, string name, System.Func<bool> succeeds)
            {
                m_Journal = journal;
                m_Name = name;
                m_Succeeds = succeeds;
            }

            protected override bool RunCore()
            {
                m_Journal.Add("run " + m_Name);
                return m_Succeeds();
            }

            protected override bool ShutdownCore()
            {
                m_Journal.Add("shut down " + m_Name);
                return true;
            }
        }
    }
}
