using System;
using System.IO;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;

// Makes a small plan, schedules it, saves it as an .mpp file and opens that file again.
class Program
{
    static void Main()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "ValdeTra.csproj")))
            root = Path.GetDirectoryName(root);
        string english = Path.Combine(root, "src", "xml", "English.xml");
        Lang lang = new Lang();
        using (Stream stream = File.OpenRead(english))
            lang.LoadLangFile(stream);
        // The names of views, tables and groups in every language; English stands in for all.
        Lang.PrefetchDisplayNames("{0}", name => File.OpenRead(english));

        MPPFile plan = new MPPFile(lang, true);
        plan.Import();
        Task design = AddTask(plan, "Design", "2d");
        Task build = AddTask(plan, "Build", "3d");
        Task test = AddTask(plan, "Test", "1d");
        build.SetField(49, "Alice");
        plan.AddLink(design, build, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
        plan.AddLink(build, test, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
        plan.CalculateProject();
        Print("Planned", plan);

        // The plan takes its name from the file; a plan still named "Project1" opens as a new one.
        plan.SetProjectName("Example.mpp");
        string path = Path.Combine(Path.GetTempPath(), "Example.mpp");
        using (Stream stream = File.Create(path))
            plan.Save(stream, "mpp");
        // An opened file is checked against the views and tables of a new project (the global file).
        MPPFile opened;
        using (Stream stream = File.OpenRead(path))
            opened = new MPPFile(stream, "", lang, true, new MPPFile(lang, true));
        opened.Import();
        Print("Opened " + path, opened);
    }

    static Task AddTask(MPPFile plan, string name, string duration)
    {
        Task task = plan.AddTaskAtEnd();
        task.SetField(14, name);
        task.SetField(29, duration);
        return task;
    }

    static void Print(string title, MPPFile plan)
    {
        Console.WriteLine(title);
        foreach (Task task in plan.AllTasks)
            if (!task.IsNull && task.UniqueID != 0)
                Console.WriteLine("  {0,-8} {1:yyyy-MM-dd HH:mm}  {2:yyyy-MM-dd HH:mm}  {3}",
                    task.Name, (DateTime)task.Start, (DateTime)task.Finish, task.Duration);
    }
}
