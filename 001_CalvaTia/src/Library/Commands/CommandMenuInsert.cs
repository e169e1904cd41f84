/*
 * Builds an "Insert" menu for one library category whose entries are that category's
 * subcategories, found by searching the library index. Init subscribes to additions in the
 * library's part collection and queues a first search. Each search runs as a CategoriesSearchJob
 * on the library's search job queue and writes its result into SubCategories. Update then rebuilds
 * the menu's commands from SubCategories, one CommandShowLibraryCategory per name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Debugging;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public class CommandMenuInsert : CommandMenu
    {
        public CommandMenuInsert(Container container, string category, IconId icon)
            : base(container, new LocalizedText("Insert" + category), icon)
        {
            Category = category;
        }

        public string Category { get; set; }
        public string[] SubCategories { get; set; }

        /// <summary>
        /// Job that looks up the distinct subcategories under the parent menu's Category and stores
        /// them back on that menu.
        /// </summary>
        public class CategoriesSearchJob : JobBase
        {
            public CategoriesSearchJob(Container container, CommandMenuInsert parent)
                : base(container)
            {
                Library = Container.ComponentByType<Library>();
                ParentMenu = parent;
                MustAlwaysRun = true;
            }

            public Library Library { get; set; }
            public CommandMenuInsert ParentMenu { get; set; }

            [LogDuration]
            public override void RunCore()
            {
                // A query parse failure is swallowed, so SubCategories keeps whatever value it had
                // before.
                try
                {
                    var subCategories = Search();
                    Store(subCategories);
                }
                catch (Lucene.Net.QueryParsers.Classic.ParseException)
                {
                }
            }

            public string[] Search()
            {
                // For Category "Charts" the search text is "Charts/", the category name followed
                // by a slash, built unquoted against the file field.
                var query = SearchTermBuilder.BuildUnquoted(
                    Index.IndexEntry.FIELD_FILE,
                    ParentMenu.Category + "/");

                // Each matching entry contributes its Category, duplicates are dropped and the
                // names are sorted with the default string comparer, so ten entries in one
                // subcategory still yield one menu item.
                return Library.Index.Find(query)
                    .Select(e => e.Category)
                    .Distinct()
                    .OrderBy(s => s)
                    .ToArray();
            }

            public void Store(string[] subCategories)
            {
                ParentMenu.SubCategories = subCategories;
            }
        }

        public void Init()
        {
            Container.ComponentByType<Library>()
                .Parts.Children.CollectionChanged += (a, b) =>
                    {
                        // Only additions trigger a refresh, and only when an added LibraryPart has
                        // a path name equal to this menu's Category; removals and other parts are
                        // ignored.
                        if (Utils.IsNotNull(b.NewItems)
                            && b.NewItems.OfType<LibraryPart>().Any(e => e.Path.Name == Category))
                        {
                            UpdateCategories();
                        }
                    };
            // Queues the first search at once instead of waiting for a collection change.
            UpdateCategories();
        }

        public void UpdateCategories()
        {
            var library = Container.ComponentByType<Library>();
            var job = Container.Factory.Create<CategoriesSearchJob>(Container, this);
            library.SearchJobQueue.Enqueue(job);
        }

        public override void Update()
        {
            // Clearing first keeps the command list in step with the latest search, with no
            // leftovers from earlier results.
            Commands.Clear();
            Commands.AddRange(SubCategories.Select(CommandForSubCategory));
        }

        private CommandShowLibraryCategory CommandForSubCategory(string s)
        {
            // The subcategory name serves as both the command's category and its icon id.
            return Container.Factory
                .Create<CommandShowLibraryCategory>(Container, s, new IconId(s));
        }
    }
}
