/*
 * Drives resources through plans built in memory. Typing names into task field 49 creates
 * resources and assignments, and resource fields are set by number. The tests check totals,
 * overallocation, pool merging by name or email, baselines, task types and costs. Most tests run
 * CalculateProject and then reprocessResourceData before reading resource totals or
 * overallocation. Field numbers used: task 14 name, 29 duration, 49 resource names, 128 task type.
 * Resource fields, as the assertions show: 5 base calendar, 6 standard rate, 7 overtime rate, 18
 * cost per use, 19 accrue at.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using ValdeTra.MPPPCL.Mpp;
using Xunit;

namespace ValdeTra.Tests
{
    public class ResourceTests
    {
        private static MPPFile NewPlan(bool mergeResources = false)
        {
            // The pool tests pass mergeResources true, so AllResourcesMerged can be indexed by
            // name; the other tests import with false.
            MPPFile plan = new MPPFile(TestLang.Load(), true);
            plan.Import(mergeResources);
            return plan;
        }

        private static Task AddTask(MPPFile plan, string name, string duration)
        {
            // Durations are typed as text such as "2d", which the Duration field parses as it
            // would input.
            Task task = plan.AddTaskAtEnd();
            task.SetField(14, name);
            task.SetField(29, duration);
            return task;
        }

        private static ResourceAssignment Assignment(Task task)
        {
            // Single throws unless the task has exactly one assignment, so this helper also
            // asserts that count.
            return task.ResourceAssignments.Cast<ResourceAssignment>().Single();
        }

        private static string Merged(MPPFile plan)
        {
            // Each entry prints as key=name/email, so a resource without an email ends in a bare
            // slash, as Cara1 does.
            return string.Join(";", plan.AllResourcesMerged.Select(kv => kv.Key + "=" + kv.Value.Name + "/" + kv.Value.EmailAddress));
        }

        [Fact]
        public void AResourceTypedIntoATaskIsCreatedWithItsAssignment()
        {
            MPPFile plan = NewPlan();
            Task task = AddTask(plan, "A", "2d");

            // A bracket gives the units; an unknown name creates a work resource whose initials
            // are its first letter.
            Assert.True(task.SetField(49, "Alice[50%]"));

            Resource alice = plan.AllResources.Cast<Resource>().Single();
            Assert.Equal("Alice", alice.Name);
            Assert.Equal("A", alice.Initials);
            Assert.True(alice.IsWork());
            ResourceAssignment assignment = Assignment(task);
            Assert.Same(alice, assignment.Resource);
            Assert.Equal(50m, assignment.Units.Percent);
            // Work is duration × units: 2 days × 8 h × 50% = 8 h, and the resource's total is that
            // one assignment.
            Assert.Equal(8m, task.Work.Work);
            Assert.Equal(8m, alice.Work.Work);
        }

        [Fact]
        public void AResourceAddedToTheFileTakesItsFieldsFromSetField()
        {
            MPPFile plan = NewPlan();
            Resource r = plan.addResource();

            Assert.True(r.SetField(Resource.C_NAME, "Steel"));
            Assert.True(r.SetField(Resource.C_INITIALS, "St"));
            Assert.True(r.SetField(Resource.C_GROUP, "Materials"));
            Assert.True(r.SetField(Resource.C_CODE, "M1"));
            Assert.True(r.SetField(Resource.C_EMAILADDRESS, "steel@x.org"));
            Assert.True(r.SetField(Resource.C_TYPE, "MATERIAL"));
            Assert.True(r.SetField(Resource.C_MATERIAL_LABEL, "t"));
            // Rates and amounts go in as text; these numbers map to the properties checked below.
            Assert.True(r.SetField(6, "20"));
            Assert.True(r.SetField(7, "30"));
            Assert.True(r.SetField(18, "5"));
            Assert.True(r.SetField(19, "START"));
            Assert.True(r.SetField(5, "Standard"));
            Assert.True(r.SetField(Resource.C_NOTES, "Delivered by truck"));

            Assert.Equal("Steel", r.Name);
            Assert.Equal("St", r.Initials);
            Assert.Equal("Materials", r.Group);
            Assert.Equal("M1", r.Code);
            Assert.Equal("steel@x.org", r.EmailAddress);
            Assert.True(r.IsMaterial());
            Assert.Equal("t", r.MaterialLabel);
            Assert.Equal(20m, r.StandardRate.Cost);
            // A rate typed as a bare number carries no time units.
            Assert.False(r.StandardRate.HasUnits);
            Assert.Equal(30m, r.OvertimeRate.Cost);
            Assert.Equal(5m, r.CostPerUse.Cost);
            Assert.Equal(MPPAccrueAtEnum.START, r.AccrueAt.AccrueAt);
            Assert.Equal("Standard", r.BaseCalendar);
            // The resource's own calendar is named after the resource, while field 5 sets which
            // base calendar it follows.
            Assert.Equal("Steel", r.ResourceCalendar.Name);
            Assert.Equal("Delivered by truck", r.NotesText);
            Assert.Equal("START", r.GetResourceFieldText(19, 0, plan.Lang));
        }

        [Fact]
        public void AResourcesTotalsComeFromItsAssignments()
        {
            MPPFile plan = NewPlan();
            Resource alice = plan.addResource();
            alice.SetField(Resource.C_NAME, "Alice");
            alice.SetField(6, "50");
            Task a = AddTask(plan, "A", "2d");
            Task b = AddTask(plan, "B", "1d");
            // A finish-to-start link with no lag puts B after A, so Alice is never booked twice at
            // once.
            plan.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));

            a.SetField(49, "Alice");
            b.SetField(49, "Alice");
            plan.CalculateProject();
            plan.reprocessResourceData();

            Assert.Single(plan.AllResources);
            // At full units: 2 days × 8 h = 16 h on A and 8 h on B, 24 h in all. At the rate of
            // 50, A costs 16 × 50 = 800 and B costs 8 × 50 = 400.
            Assert.Equal(24m, alice.Work.Work);
            Assert.Equal(a.Start.Date, alice.Start.Date);
            Assert.Equal(b.Finish.Date, alice.Finish.Date);
            Assert.Equal(800m, a.Cost.Cost);
            Assert.Equal(400m, b.Cost.Cost);
            Assert.False(alice.Overallocated.Bool);
        }

        [Fact]
        public void AResourceOnTwoOverlappingTasksIsOverallocatedUntilTheyAreLinked()
        {
            MPPFile plan = NewPlan();
            Task a = AddTask(plan, "A", "2d");
            Task b = AddTask(plan, "B", "2d");
            a.SetField(49, "Alice");
            b.SetField(49, "Alice");
            plan.CalculateProject();
            plan.reprocessResourceData();
            Resource alice = plan.getResourceByName("Alice");

            // Unlinked, both tasks start together, so Alice's booking forms one period with Peak 2
            // (two full-time tasks at once).
            Assert.True(alice.Overallocated.Bool);
            TPD busy = Assert.Single(alice.TPDList);
            Assert.Equal(2d, busy.Peak);

            plan.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            plan.CalculateProject();
            plan.reprocessResourceData();

            Assert.False(alice.Overallocated.Bool);
            // Once linked, the tasks run one after the other: two periods, each at Peak 1.
            Assert.Equal(new[] { 1d, 1d }, alice.TPDList.Select(t => t.Peak));
        }

        [Fact]
        public void APoolIsMergedByNameAndByEmail()
        {
            MPPFile plan = NewPlan(true);
            // A comma separates names, so this creates Anna and Bob with one assignment each.
            AddTask(plan, "A", "2d").SetField(49, "Anna,Bob");
            plan.AllResourcesMerged["Bob"].SetField(Resource.C_EMAILADDRESS, "bob@x");
            List<PoolResource> pool = new List<PoolResource>
            {
                new PoolResource("Anna", "anna@x"), new PoolResource("Robert", "bob@x"), new PoolResource("Cara", "cara@x"),
            };

            Assert.Equal(MPPFile.MergePoolCheckResult.OK, plan.MergePoolCheck(pool, false));
            plan.MergePool(pool);

            // Anna matches by name, and Bob matches by email and takes the pool's name Robert.
            // Cara is new from the pool. The keys follow the pool names.
            Assert.Equal("Anna=Anna/anna@x;Cara=Cara/cara@x;Robert=Robert/bob@x", Merged(plan));
            // The file's own resources follow, and the pool's new resource is one of them.
            Assert.Equal(new[] { "Anna/anna@x", "Robert/bob@x", "Cara/cara@x" },
                plan.AllResources.Cast<Resource>().Select(r => r.Name + "/" + r.EmailAddress));
            Task b = AddTask(plan, "B", "1d");
            // Typing Cara reuses the merged resource, so the count stays at 3.
            Assert.True(b.SetField(49, "Cara"));
            Assert.Equal(3, plan.AllResources.Count);
        }

        [Fact]
        public void AnOpenedPlanIsMergedWithAPoolByEmail()
        {
            MPPFile source = NewPlan();
            AddTask(source, "A", "2d").SetField(49, "Bob");
            source.getResourceByName("Bob").SetField(Resource.C_EMAILADDRESS, "bob@x");
            MemoryStream stream = new MemoryStream();
            source.Save(stream, "mpp");
            // The stream is rewound so the new MPPFile reads the saved plan from its start.
            stream.Position = 0;
            MPPFile plan = new MPPFile(stream, "", TestLang.Load(), true, null);
            plan.Import(true);

            plan.MergePool(new List<PoolResource> { new PoolResource("Robert", "bob@x") });

            // The reopened Bob is found by email and renamed, leaving a single resource.
            Assert.Equal("Robert=Robert/bob@x", Merged(plan));
            Assert.Equal("Robert", plan.AllResources.Cast<Resource>().Single().Name);
        }

        [Fact]
        public void APoolListIsCheckedSelectedAndExported()
        {
            MPPFile plan = NewPlan(true);
            AddTask(plan, "A", "2d").SetField(49, "Anna,Bob");
            plan.AllResourcesMerged["Anna"].SetField(Resource.C_EMAILADDRESS, "anna@x.org");

            // The same email under two names, or the same name with two emails, is a Duplicate. A
            // blank name is Empty.
            Assert.Equal(MPPFile.MergePoolCheckResult.Duplicate, plan.MergePoolCheck(new List<PoolResource> { new PoolResource("X", "x@x"), new PoolResource("Y", "x@x") }, false));
            Assert.Equal(MPPFile.MergePoolCheckResult.Duplicate, plan.MergePoolCheck(new List<PoolResource> { new PoolResource("X", "x@x"), new PoolResource("X", "y@x") }, false));
            Assert.Equal(MPPFile.MergePoolCheckResult.Empty, plan.MergePoolCheck(new List<PoolResource> { new PoolResource("", "x@x") }, false));
            // With the last argument true, an email of "x" is reported as Format; the earlier
            // calls pass false.
            Assert.Equal(MPPFile.MergePoolCheckResult.Format, plan.MergePoolCheck(new List<PoolResource> { new PoolResource("X", "x") }, true));

            List<PoolResource> pool = new List<PoolResource> { new PoolResource("Anna", "anna@x.org"), new PoolResource("Cara", "cara@x.org") };
            plan.MergePoolSelect(pool);
            // Anna, already in the plan with the same email, is left unselected; Cara, new to the
            // plan, is selected.
            Assert.Equal(new[] { false, true }, pool.Select(p => p.Selected));

            List<PoolResource> export = plan.MergePoolExport(pool);
            // The export lists plan resources the pool lacks: only Bob, with his empty email.
            Assert.Equal("Bob/", string.Join(",", export.Select(p => p.Name + "/" + p.Email)));
        }

        [Fact]
        public void APoolMergeRenamesALocalResourceOfAnotherType()
        {
            MPPFile plan = NewPlan(true);
            // A quantity with a label, "3 t", makes Cara a material resource.
            AddTask(plan, "A", "2d").SetField(49, "Cara[3 t]");

            plan.MergePool(new List<PoolResource> { new PoolResource("Cara", "cara@x") });

            // The pool's Cara is a work resource, so the local material Cara is kept under the new
            // name Cara1 rather than merged.
            Assert.Equal("Cara=Cara/cara@x;Cara1=Cara1/", Merged(plan));
            Assert.True(plan.AllResourcesMerged["Cara"].IsWork());
            Assert.True(plan.AllResourcesMerged["Cara1"].IsMaterial());
        }

        [Fact]
        public void AResourcePoolIsLoadedFromAPlan()
        {
            MPPFile source = NewPlan();
            AddTask(source, "A", "2d").SetField(49, "Alice");
            source.getResourceByName("Alice").SetField(Resource.C_EMAILADDRESS, "alice@x.org");
            MemoryStream stream = new MemoryStream();
            // The stream is not rewound, because ToArray copies the whole buffer whatever its
            // position.
            source.Save(stream, "mpp");
            MPPFile plan = NewPlan();
            plan.HasResourcePool = true;
            // The plan is marked as using a pool and given an empty ResourcePoolInfo; the loaded
            // plan lands in its RPFile.
            plan.ResourcePool = new ResourcePoolInfo();

            plan.LoadResourcePool(new MemoryStream(stream.ToArray()), "Pool.mpp");
            plan.reprocessResourceData();

            Resource alice = plan.ResourcePool.RPFile.AllResources.Cast<Resource>().Single();
            Assert.Equal("Alice", alice.Name);
            Assert.Equal("alice@x.org", alice.EmailAddress);
            // 2 days at full units = 16 h, carried over from the saved plan.
            Assert.Equal(16m, alice.Work.Work);
        }

        [Fact]
        public void TheResourceInfoCheckWritesOnlyTheFieldsThatDiffer()
        {
            MPPFile plan = NewPlan();
            AddTask(plan, "A", "2d").SetField(49, "Alice");
            Resource alice = plan.getResourceByName("Alice");
            ResourceInfoHelper helper = new ResourceInfoHelper(alice);
            ResourceInfoHelper.Model model = new ResourceInfoHelper.Model
            {
                Name = "Alicia", Type = "WORK", Initials = "A", Email = "alicia@x.org", Group = "Dev",
            };

            // True means something was written. Renaming also renames the resource calendar, and a
            // second check with the same model finds nothing to change.
            Assert.True(helper.PerformCheck(model));
            Assert.Equal("Alicia", alice.Name);
            Assert.Equal("alicia@x.org", alice.EmailAddress);
            Assert.Equal("Dev", alice.Group);
            Assert.Equal("Alicia", alice.ResourceCalendar.Name);
            Assert.False(helper.PerformCheck(model));

            model.Type = "MATERIAL";
            model.MaterialLabel = "kg";
            // Changing the type with a label counts as a difference and turns Alice into a
            // material resource.
            Assert.True(helper.PerformCheck(model));
            Assert.True(alice.IsMaterial());
            Assert.Equal("kg", alice.MaterialLabel);
        }

        [Fact]
        public void AResourceBaselineKeepsTheWorkAndCostItWasSetWith()
        {
            MPPFile plan = NewPlan();
            Resource alice = plan.addResource();
            alice.SetField(Resource.C_NAME, "Alice");
            alice.SetField(6, "50");
            Task task = AddTask(plan, "A", "2d");
            task.SetField(49, "Alice");
            plan.CalculateProject();

            // With false the current values are stored as the baseline. After the duration
            // doubles, work is 4 × 8 = 32 h, while the baseline keeps 16 h and 16 × 50 = 800.
            plan.SetBaselineAll(false);
            task.SetField(29, "4d");
            plan.CalculateProject();

            Assert.Equal(32m, alice.Work.Work);
            Assert.Equal(16m, alice.BaselineWork.Work);
            Assert.Equal(800m, alice.BaselineCost.Cost);
            plan.SetBaselineAll(true);
            // With true, the baseline work reads 0 afterwards.
            Assert.Equal(0m, alice.BaselineWork.Work);
        }

        /// <summary>
        /// Each task starts at 2 days at 50% = 8 h, then the units go to 100%. Fixed units and
        /// fixed work keep 8 h, so the duration shrinks to 8 h / 100% = 1 day. Fixed duration keeps
        /// 2 days, so the work doubles to 16 h.
        /// </summary>
        [Theory]
        [InlineData("FIXED_UNITS", "1 day", 8)]
        [InlineData("FIXED_WORK", "1 day", 8)]
        [InlineData("FIXED_DURATION", "2 days", 16)]
        public void WorkIsDurationTimesUnitsAndTheTaskTypeKeepsOneOfThem(string type, string duration, int work)
        {
            MPPFile plan = NewPlan();
            Task task = AddTask(plan, "A", "2d");
            task.SetField(128, type);

            task.SetField(49, "Alice[50%]");
            Assert.Equal(8m, task.Work.Work);
            Assert.Equal("2 days", task.Duration.ToString());

            task.SetField(49, "Alice[100%]");
            Assert.Equal(duration, task.Duration.ToString());
            Assert.Equal((decimal)work, task.Work.Work);
        }

        /// <summary>
        /// With a rate of 50 and a cost per use of 100: at 100%, 16 h × 50 + 100 = 900. At 50%, 8 h
        /// × 50 + 50 = 450, so the per-use cost scales with units.
        /// </summary>
        [Theory]
        [InlineData("Alice", 900)]
        [InlineData("Alice[50%]", 450)]
        public void CostIsWorkAtTheStandardRateAndTheCostPerUseAtTheUnits(string names, int cost)
        {
            MPPFile plan = NewPlan();
            Resource alice = plan.addResource();
            alice.SetField(Resource.C_NAME, "Alice");
            alice.SetField(6, "50");
            alice.SetField(18, "100");
            Task task = AddTask(plan, "A", "2d");

            task.SetField(49, names);

            Assert.Equal((decimal)cost, task.Cost.Cost);
            Assert.Equal((decimal)cost, Assignment(task).Cost.Cost);
        }

        [Fact]
        public void ARenamedResourceKeepsItsAssignmentWhenTheNamesAreTypedAgain()
        {
            MPPFile plan = NewPlan();
            Task task = AddTask(plan, "A", "2d");
            task.SetField(49, "Alice[50%]");
            Resource alice = plan.getResourceByName("Alice");

            Assert.True(alice.SetField(Resource.C_NAME, "Alicia"));
            // The rename shows up at once in the task's resource-names text, with the units kept.
            Assert.Equal("Alicia[50%]", task.ResourceNames.ToString());
            Assert.True(task.SetField(49, "Alicia,Bob"));

            Assert.Equal(new[] { "Alicia/50", "Bob/100" },
                task.ResourceAssignments.Cast<ResourceAssignment>().Select(ra => ra.Resource.Name + "/" + ra.Units.Percent.ToString("0")));
            // Alicia keeps her 50% assignment, and Bob is added at 100%: 8 h + 16 h = 24 h.
            Assert.Equal(24m, task.Work.Work);
        }

        [Fact]
        public void AMaterialResourcesWorkIsInItsLabelsUnits()
        {
            MPPFile plan = NewPlan();
            Task task = AddTask(plan, "A", "2d");

            task.SetField(49, "Steel[3 t]");

            Resource steel = plan.getResourceByName("Steel");
            Assert.True(steel.IsMaterial());
            Assert.Equal("t", steel.MaterialLabel);
            // A material resource's work is the typed quantity in its label's unit.
            Assert.Equal("3 t", Assignment(task).Work.ToString());
            Assert.Equal("3 t", steel.Work.ToString());
            // Material quantities add no hours, so the task's work stays 0.
            Assert.Equal(0m, task.Work.Work);
        }
    }
}
