/*
 * Offers a chat model a set of tools for surveying a source database and for building, checking,
 * saving and running a plan of CSV extract files, and turns each tool call into one call on a
 * shared session object. Callers read Tools for the names, descriptions and JSON input schemas,
 * then pass each tool-use block to Dispatch. Dispatch pulls typed arguments out of the block's
 * JSON with lenient helpers, calls the matching session or knowledge method, and serializes
 * whatever comes back into a tool-result block; any exception becomes an error-text result
 * instead. InstructionFragment holds the model's working instructions, written around the same
 * tool names.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// The tool pack for the source database extraction planner: connect to a restored Business Central/NAV database,
/// survey its tables, profile the columns an operator wants, and build a list of CSV files (query + column list +
/// filter + target Sapera import) with the operator in the loop. Keep-safe: nothing in the source database is ever
/// written — every statement is a read-only SELECT.
/// </summary>
public sealed class SourceDbToolPack : IToolPack
{
    /// <summary>
    /// Identifier of the pack, returned by Id and public so other code can refer to the pack
    /// without an instance. It is a compile-time constant, so code in other assemblies that uses it
    /// takes in the value when it is built; changing it means rebuilding that code too, and
    /// anything that stored the old identifier no longer matches.
    /// </summary>
    public const string PackId = "sourcedb";

    /// <summary>
    /// The one session every tool call is sent to; the pack keeps no other per-instance state.
    /// Calls are therefore not independent: what connect_source, select_company, set_brief or
    /// propose_extract_plan leave in the session is what list_tables, describe_table,
    /// update_extract_plan or run_extract work on later, as their descriptions rely on. So the
    /// order in which the model calls tools matters, and all of that state lives in this object,
    /// not in the pack. The knowledge tools go through it as well, via its Knowledge member.
    /// </summary>
    private readonly SourceDbSession _session;

    /// <summary>
    /// Wraps an existing session and keeps the reference; the pack adds nothing else of its own.
    /// Two packs built over the same session would therefore share whatever that session holds, and
    /// a session that is also handed to another component keeps being changed by every tool call
    /// made through this pack.
    /// </summary>
    public SourceDbToolPack(SourceDbSession session)
    {
        // A null session is rejected here, at construction, with an ArgumentNullException naming
        // the parameter. Every Dispatch arm, including the two knowledge tools that go through
        // _session.Knowledge, can then use the field without checking it, and a null session can
        // never surface later as an error result inside a tool call.
        _session = session ?? throw new ArgumentNullException(nameof(session));
    }

    /// <summary>
    /// Returns PackId, so the instance property and the static constant can never disagree; code
    /// that holds only an IToolPack reference and code that knows only the type see the same
    /// identifier.
    /// </summary>
    public string Id => PackId;
    /// <summary>
    /// Human-readable name, in Danish like the rest of the text aimed at the operator; it is a
    /// display string only and plays no part in matching tool calls, which go by the tool names in
    /// the definitions below.
    /// </summary>
    public string DisplayName => "Kildedatabase";
    /// <summary>
    /// A Danish sentence describing the work this pack is for: analysing an older system's database
    /// and planning what to pull out to CSV for a conversion. Nothing in this file reads it; it is
    /// returned exactly as written.
    /// </summary>
    public string ActivationHint => "analysere et gammelt systems database (Business Central/NAV/JMA på en SQL Server) og lægge en plan for hvad der skal trækkes ud til CSV til konverteringen";
    /// <summary>
    /// Constant true; the pack declares that it needs administrator rights. Nothing in this file
    /// checks the flag, so whatever it leads to depends on the code that reads it.
    /// </summary>
    public bool RequiresAdmin => true;

    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = false,
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    /// <summary>
    /// Returns the shared static list, so every instance offers the same tools in the same order.
    /// Each Name in that list has a matching arm in Dispatch's switch, and the two must be kept in
    /// step: a tool added only to the list is offered to the model but fails with Unknown tool on
    /// every call, and an arm added only to the switch can never be chosen, because the model is
    /// never told the name.
    /// </summary>
    public IReadOnlyList<ChatToolDefinition> Tools => ToolDefinitions;

    /// <summary>
    /// Each definition pairs a tool name with an English description for the model and a JSON
    /// schema written as a raw string literal. Because these literals are raw and not interpolated,
    /// text such as {{Table Name}} or {{LoadedUntil}} reaches the model with its double braces, and
    /// backslashes stay as typed: the server example's two backslashes are JSON text that decodes
    /// to a single one. Property names in a schema must match the strings Dispatch reads; a name
    /// spelled differently on either side is not an error but is read as absent, and the call
    /// quietly runs with the default.
    /// </summary>
    private static readonly IReadOnlyList<ChatToolDefinition> ToolDefinitions =
    [
        new ChatToolDefinition
        {
            // With a topic, this call reads that topic's knowledge; without one it lists the
            // topics. Dispatch decides this by whether topic is a non-blank JSON string, so a
            // topic of "" or of 3 lists the topics instead of failing. The next tool,
            // note_source_knowledge, requires both topic and note and writes through the same
            // Knowledge object of the session.
            Name = "read_source_knowledge",
            Description = "What is known about a kind of source system across customers (e.g. 'bc', 'jma'): the knowledge that ships with SyncTool plus notes written during earlier conversions on this machine. Without topic: the topics there are. Read it right after connect_source, for the system and each extension that has a topic, and follow it.",
            InputSchemaJson = """
                { "type": "object", "properties": { "topic": { "type": "string", "description": "e.g. 'bc' or 'jma'; omit to list the topics." } } }
                """
        },
        new ChatToolDefinition
        {
            Name = "note_source_knowledge",
            Description = "Write down something learned that holds for OTHER customers with the same source system (what a table or field means, a trap, a rule the operator gave) so the next conversion knows it. One short, general rule or fact per note, in Danish; no customer names or figures that only hold for this customer (those belong in the brief). Tell the operator what you noted.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "topic": { "type": "string", "description": "The system it is about, e.g. 'bc' or 'jma' (a new topic is created)." },
                    "note": { "type": "string" }
                  },
                  "required": ["topic", "note"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "connect_source",
            Description = "Connect to the source database (a restored Business Central/NAV database on SQL Server) and read its whole schema once: companies, tables (extension companion tables folded into their base table), option texts. Returns the companies, how many tables have data per category, and the extension apps (e.g. JMA). Windows login by default; for a SQL login give user + credentialName (the SyncTool credential holding the password). NEVER ask for a password in the chat.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "server": { "type": "string", "description": "SQL Server instance, e.g. 'localhost' or '.\\SQLEXPRESS'." },
                    "database": { "type": "string", "description": "Database name, e.g. 'DORVITO'." },
                    "user": { "type": "string", "description": "SQL login; omit for Windows login." },
                    "credentialName": { "type": "string", "description": "SyncTool credential with the SQL login's password." },
                    "company": { "type": "string", "description": "BC company to work in, if known (see the result's companies)." },
                    "applicationDatabase": { "type": "string", "description": "NAV/BC 14 only: the APPLICATION database on the same server (e.g. 'BCDK2_Object' — the one with the Object/Object Metadata tables and no company data). A tenant database alone gives captions/option texts only for extension tables (tablesWithMetadata in the result is small): ask the operator for the application database then." }
                  },
                  "required": ["server", "database"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "select_company",
            Description = "Choose which BC company the following tools work in (a BC database can hold several).",
            InputSchemaJson = """
                { "type": "object", "properties": { "company": { "type": "string" } }, "required": ["company"] }
                """
        },
        new ChatToolDefinition
        {
            Name = "list_tables",
            Description = "List the company's tables with data (plus global media tables), sorted by category then size. Categories: Master, Setup, OpenDocument, PostedDocument, Ledger, Media, Archive, Other (unknown — often the extension's own tables, MUST be looked at), System (logs/permissions/metadata — hidden unless asked). ownedByApp = a table an extension (e.g. JMA) owns; extendedBy = extensions adding fields.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "category": { "type": "string", "enum": ["Master", "Setup", "OpenDocument", "PostedDocument", "Ledger", "Media", "Archive", "Other", "System"] },
                    "search": { "type": "string", "description": "Part of the SQL table name (English BC names, e.g. 'Ledger', 'Price')." },
                    "includeEmpty": { "type": "boolean", "description": "Also tables with 0 rows (default false)." },
                    "includeSystem": { "type": "boolean", "description": "Also System tables (default false)." },
                    "limit": { "type": "integer", "description": "Max tables (default and max 250)." },
                    "offset": { "type": "integer", "description": "Skip this many (the result's note says when there are more)." }
                  }
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "describe_table",
            Description = "Describe one table: every column (SQL name, type, key position, which extension app it comes from, option values as 'number=text') and, by default, a profile per column from the first rows (blank count — BC's empty date 1753-01-01 and '' count as blank —, distinct count, min/max, most common values). Use it before putting a table in the plan, and to judge which columns are actually used.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "table": { "type": "string", "description": "Table name as listed, e.g. 'Customer', 'G_L Account', 'Item Ledger Entry'." },
                    "profile": { "type": "boolean", "description": "Profile the columns (default true)." },
                    "profileRows": { "type": "integer", "description": "Rows to profile (default 20000, 100–200000)." }
                  },
                  "required": ["table"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "sample_query",
            Description = "Run your own read-only SELECT to investigate (counts, sums, groupings, joins, checking a rule). Write {{Table Name}} for a table (it expands to the table with its extension fields, in the current company; give it an alias, e.g. FROM {{Sales Line}} sl); columns by SQL name in brackets, e.g. SELECT [Document Type], COUNT(*) FROM {{Sales Header}} GROUP BY [Document Type]. Only one SELECT/WITH; nothing that writes. Returns up to maxRows rows (default 50, max 500); option columns come out as numbers here.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "sql": { "type": "string" },
                    "maxRows": { "type": "integer" }
                  },
                  "required": ["sql"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "set_brief",
            Description = "Record the customer's decisions the extract follows (cut-off date, financial year, history depths, which locations/departments are in use, anything agreed) and the questions still open. Saved with the plan, so the next run follows them too. Call it as soon as decisions are known, and again when they change (it replaces the brief).",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "brief": {
                      "type": "object",
                      "properties": {
                        "cutoffDate": { "type": "string", "description": "yyyy-MM-dd: the date balances, open items and stock are taken at." },
                        "fiscalYearStart": { "type": "string", "description": "yyyy-MM-dd: first day of the financial year (any year)." },
                        "loadedUntil": { "type": "string", "description": "yyyy-MM-dd: the old system's period data is in Sapera up to and including this day (the cutoff of the last production load). Empty until something is loaded in production; set it before the next extract — period files then take only what came after ({{LoadedUntil}}, deltaQuery)." },
                        "decisions": { "type": "array", "items": { "type": "string" }, "description": "One decision per line, in Danish, e.g. 'Finansposter fra 2024-10-01'." },
                        "openQuestions": { "type": "array", "items": { "type": "string" } }
                      }
                    }
                  },
                  "required": ["brief"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "propose_extract_plan",
            Description = "Set the extract plan (the whole list of files, the excluded tables and the wish list) and check it against the database: every table and column must exist, every filter/query must compile, and each file's row count is returned. It also returns unaddressedTables: tables with data that are in no file and not excluded — the plan is NOT done until that is 0 (put each in a file, or in excluded with a reason), and uncoveredWishes: wish-list points with neither files nor a note. Keeps the plan even with problems so you can fix and resend it. A file is EITHER a table (columns — empty = all business columns —, filter = SQL WHERE on that table's columns, orderBy) OR a query (any read-only SELECT with {{Table}} placeholders, for balances, groupings and joins; decode maps an output column to 'Table.Column' to get option texts). Option columns of a table file are written as text automatically (raw: true keeps the number). Send the complete list of files every time.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "plan": {
                      "type": "object",
                      "properties": {
                        "company": { "type": "string" },
                        "brief": { "type": "object", "description": "Optional; the brief from set_brief is kept when omitted." },
                        "files": {
                          "type": "array",
                          "items": {
                            "type": "object",
                            "properties": {
                              "fileName": { "type": "string", "description": "Plain name ending in .csv, e.g. '010_kunder.csv'." },
                              "purpose": { "type": "string", "description": "Danish: what it is and what it is used for." },
                              "saperaAction": { "type": "string", "description": "The Sapera import it is for (e.g. 'Customers', 'Products'); omit for control/reference files." },
                              "table": { "type": "string" },
                              "columns": {
                                "type": "array",
                                "items": {
                                  "type": "object",
                                  "properties": {
                                    "source": { "type": "string" },
                                    "as": { "type": "string" },
                                    "raw": { "type": "boolean" },
                                    "transform": { "type": "string", "enum": ["saperaIdentifier"], "description": "Write the value as a valid Sapera identifier ([._a-zA-Z0-9]: æøå spelled out, '-' and the rest '_'), e.g. an item's category code so it matches the categories file." }
                                  },
                                  "required": ["source"]
                                }
                              },
                              "filter": { "type": "string", "description": "SQL WHERE on the table's columns, e.g. \"[Posting Date] >= '2024-10-01'\"." },
                              "orderBy": { "type": "string" },
                              "query": { "type": "string" },
                              "postingSetup": { "type": "object", "description": "Instead of table/query: the product categories with accounts from analyze_posting_setup, worked out again on every run. Same settings as the analysis: groupBy, parentBy, businessGroup, exportBusinessGroup, location, activeSince; output 'categories' (default) or 'deviations' (the items whose accounts change, for the customer to approve); listUsedSince (yyyy-MM-dd) limits the deviations list to items used since then while the categories still come from all items." },
                              "decode": { "type": "object", "additionalProperties": { "type": "string" } },
                              "identifierColumns": { "type": "array", "items": { "type": "string" }, "description": "For a query: output columns written as valid Sapera identifiers (æøå spelled out, '-' and the rest '_')." },
                              "loginUnit": { "type": "string", "description": "The Sapera org unit to be logged into when this file is imported (e.g. the shared stock unit for a stock draft); the import refuses another." },
                              "phase": { "type": "string", "enum": ["master", "period", "open"], "description": "How it goes into production. master = any time, and again for what is new/changed (customers, products, barcodes, accounts, exchange rates). period = up to the cutoff, later only the period after it (stock, postings, history; give a deltaQuery). open = open invoices/orders, open customer/supplier items, gift cards: once, after the old system is closed. Empty = from the import (financial drafts = period, so set open for an open-items file)." },
                              "deltaQuery": { "type": "string", "description": "Period files: the query for a later load, once the brief has loadedUntil — only what happened after {{LoadedUntil}} up to {{Cutoff}} (e.g. stock movements instead of the stock at the cutoff, postings instead of the opening balance), same columns as query." },
                              "splitBy": { "type": "string", "description": "An output column: one CSV per value, named by fileName with {value} replaced — e.g. fileName '323_lagerstatus_{value}.csv', splitBy 'BcLocation' gives one stock file per location/org unit. Use it instead of near-identical files that differ only in a WHERE value." }
                            },
                            "required": ["fileName", "purpose"]
                          }
                        },
                        "excluded": {
                          "type": "array",
                          "description": "Tables with data deliberately left out, with why (Danish). Every table with data must be in a file or here. A name ending in * covers a family by prefix, e.g. \"CDC *\" (Continia Document Capture) — use it for whole groups of irrelevant tables.",
                          "items": { "type": "object", "properties": { "table": { "type": "string" }, "reason": { "type": "string" } }, "required": ["table", "reason"] }
                        },
                        "checks": {
                          "type": "array",
                          "description": "Control totals from the customer's reconciliation lists: a read-only SELECT ({{Table}} placeholders, {{Cutoff}} for the date) whose first value is the total, and the customer's figure with forCutoff = the date it is for. Checked now and on every run_extract; a difference must be explained.",
                          "items": { "type": "object", "properties": { "name": { "type": "string" }, "query": { "type": "string" }, "expected": { "type": "number" }, "forCutoff": { "type": "string", "description": "yyyy-MM-dd the expected figure is for; with another cutoff in the brief the check only reports." }, "file": { "type": "string", "description": "The extract file whose import must bring this figure into Sapera (verify_import checks it after the run)." }, "column": { "type": "string", "description": "The import column (Sapera's name, e.g. RemainingAmount) summed for the figure; empty = the number of rows." } }, "required": ["name", "query"] }
                        },
                        "runbook": {
                          "type": "array",
                          "description": "What the conversion needs besides importing the files, in order — setup in Sapera, a tool after a file (copy_category_accounts after the product categories), a draft to create. Goes into the manifest; the import assistant follows it.",
                          "items": { "type": "object", "properties": { "before": { "type": "string", "description": "A plan fileName." }, "after": { "type": "string", "description": "A plan fileName." }, "do": { "type": "string", "description": "Danish, for the operator." }, "tool": { "type": "string", "description": "The import assistant's tool, if one does it." } }, "required": ["do"] }
                        },
                        "wishes": {
                          "type": "array",
                          "description": "The customer's wish list point by point (as they wrote it): the files covering it, or a note why none (searched for X, not in the data, agreed to leave out).",
                          "items": { "type": "object", "properties": { "wish": { "type": "string" }, "files": { "type": "array", "items": { "type": "string" } }, "note": { "type": "string" } }, "required": ["wish"] }
                        },
                        "conversion": {
                          "type": "object",
                          "description": "How the plan is converted, so the plan file alone is enough to start: the definition (.ssd) and decisions file that go with it (full paths), the Sapera environments to run into, and where to stop for the operator. Goes into the manifest.",
                          "properties": {
                            "definition": { "type": "string" },
                            "decisionsFile": { "type": "string" },
                            "targets": { "type": "array", "items": { "type": "object", "properties": { "name": { "type": "string", "description": "e.g. test, drift" }, "platform": { "type": "string" }, "tenant": { "type": "string" }, "loginUnit": { "type": "string" }, "note": { "type": "string" } }, "required": ["name", "platform", "tenant"] } },
                            "confirmBefore": { "type": "array", "items": { "type": "string" }, "description": "Danish: points where the assistant asks the operator before going on (booking drafts, bank details, …)." },
                            "preApproved": {
                              "type": "array",
                              "description": "Writes the operator decided in a test run, which the next run (production) makes without a confirmation dialog: the tool, the input fields the decision covers (exact values; a string \"/…/\" is a regex; an array covers a call whose every element matches one of its elements; fields left out are free), the decision in Danish with its date and number, and the targets it holds for (none: all). Only add one the operator agreed to in so many words. Booking can never be pre-approved.",
                              "items": {
                                "type": "object",
                                "properties": {
                                  "tool": { "type": "string" },
                                  "input": { "type": "object" },
                                  "decision": { "type": "string", "description": "Danish, e.g. \"#103 (22-11-2026): samme model, tillæg _1/_2\"." },
                                  "targets": { "type": "array", "items": { "type": "string" } }
                                },
                                "required": ["tool", "decision"]
                              }
                            }
                          }
                        }
                      },
                      "required": ["files"]
                    },
                    "countRows": { "type": "boolean", "description": "Count each file's rows (default true; slower on very large tables)." }
                  },
                  "required": ["plan"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "update_extract_plan",
            Description = "Change the current plan piece by piece instead of resending it: add or replace files (by fileName), remove files, add or replace excluded tables (by table), wishes (by wish), checks (by name), or replace the brief. The whole plan is checked again exactly as propose_extract_plan does (rows are counted for the changed files) and the same result comes back. Prefer this over propose_extract_plan once a plan exists — a big plan is too large to send whole.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "update": {
                      "type": "object",
                      "properties": {
                        "upsertFiles": { "type": "array", "items": { "type": "object" }, "description": "Files as in propose_extract_plan; one with an existing fileName replaces it." },
                        "removeFiles": { "type": "array", "items": { "type": "string" } },
                        "excluded": { "type": "array", "items": { "type": "object", "properties": { "table": { "type": "string" }, "reason": { "type": "string" } }, "required": ["table", "reason"] } },
                        "removeExcluded": { "type": "array", "items": { "type": "string" } },
                        "wishes": { "type": "array", "items": { "type": "object", "properties": { "wish": { "type": "string" }, "files": { "type": "array", "items": { "type": "string" } }, "note": { "type": "string" } }, "required": ["wish"] } },
                        "checks": { "type": "array", "items": { "type": "object", "properties": { "name": { "type": "string" }, "query": { "type": "string" }, "expected": { "type": "number" }, "forCutoff": { "type": "string" }, "file": { "type": "string" }, "column": { "type": "string" } }, "required": ["name", "query"] } },
                        "runbook": { "type": "array", "items": { "type": "object" }, "description": "Replaces the whole runbook (as in propose_extract_plan)." },
                        "brief": { "type": "object" },
                        "conversion": { "type": "object", "description": "Replaces the whole conversion section (as in propose_extract_plan)." },
                        "addPreApproved": { "type": "array", "items": { "type": "object" }, "description": "Pre-approvals (as conversion.preApproved in propose_extract_plan) added to the conversion section, the rest of it kept; one with the same tool and decision replaces the earlier one." }
                      }
                    }
                  },
                  "required": ["update"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "preview_extract_file",
            Description = "Show the first rows of one plan file exactly as they will be written (option texts, ISO dates, '.' decimals, BC's blank date as empty).",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": { "fileName": { "type": "string" }, "rows": { "type": "integer", "description": "Default 20, max 500." } },
                  "required": ["fileName"]
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "save_extract_plan",
            Description = "Save the plan as '<name>.extract.json'. Save it in the customer's conversion folder (the folder the background documents were read from) by giving a full path, e.g. 'E:/Kunder/X/Konvertering/DORVITO.extract.json'; without a path it goes to the session's working folder. It holds no password. Returns the path and what was saved — files, excluded, wishes, checks, and the latest check's problems/unaddressed tables — (on SyncTool Web the file is also offered for download).",
            InputSchemaJson = """
                { "type": "object", "properties": { "path": { "type": "string", "description": "Full path (preferred) or file name." } } }
                """
        },
        new ChatToolDefinition
        {
            Name = "analyze_posting_setup",
            Description = "Analyse BC's posting setup against Sapera's product categories (and the financial setup's control accounts). BC gives an item its accounts through its general product posting group (General Posting Setup: sales, cost of sales, discount — per business group) and its inventory posting group (Inventory Posting Setup: stock account — per location); a Sapera product category holds them all. Returns: per candidate grouping (Inventory Posting Group, Gen_ Prod_ Posting Group, Item Category Code) how many groups, how many items deviate from their group's majority accounts and the consistent share — the recommended grouping has the fewest deviating items —; the proposed Sapera categories (identifier, name, accounts, and conflicts where the group's items disagree); and the comparison with the categories in the Sapera SyncTool is logged into (missing, matching, differing accounts, only in Sapera, accounts not in Sapera's chart). writeFile writes the proposal as a CSV for the 'Product categories' import.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "groupBy": { "type": "string", "enum": ["Inventory Posting Group", "Gen_ Prod_ Posting Group", "Item Category Code"], "description": "Grouping to propose categories from; default the recommended one." },
                    "businessGroup": { "type": "string", "description": "Domestic Gen_ Bus_ Posting Group (default: the one most customers have)." },
                    "exportBusinessGroup": { "type": "string", "description": "Business group for sales without VAT (default EU, else UDLAND)." },
                    "location": { "type": "string", "description": "Location whose Inventory Posting Setup gives the stock account (default: the one with most item entries)." },
                    "parentBy": { "type": "string", "enum": ["Inventory Posting Group", "Gen_ Prod_ Posting Group", "Item Category Code"], "description": "A coarser grouping as the parent level: each category gets the parent most of its items have; the parents become categories too (with their own accounts, no items directly)." },
                    "deviationsFile": { "type": "string", "description": "Write the items whose BC accounts differ from their category's (what changes for them in Sapera) as CSV — the list for the customer to approve." },
                    "activeSince": { "type": "string", "description": "yyyy-MM-dd: only items with an item entry on or after this date (old items often carry old setups). Run with and without to see the difference." },
                    "writeFile": { "type": "string", "description": "Write the proposal as CSV (full path or file name beside the plan), e.g. '042_varekategorier_konti.csv'." }
                  }
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "run_extract",
            Description = "Write the plan's files as CSV — into the plan's remembered output folder unless 'folder' is given (the first run's folder is remembered in the plan) — (';', UTF-8, '.' decimals, ISO dates, option texts) into a folder, with manifest.json describing every file and column, and run the plan's checks. Runs straight from the database without you in between — large tables take minutes. A file that fails is reported and the rest still run; give 'files' to run only some again. The plan must have no problems. Default folder: '<database>_udtraek' beside the saved plan. Afterwards the import capability reads the folder (read_folder) to set up the import.",
            InputSchemaJson = """
                {
                  "type": "object",
                  "properties": {
                    "folder": { "type": "string", "description": "Output folder (full path); optional." },
                    "files": { "type": "array", "items": { "type": "string" }, "description": "Only these files (e.g. after fixing one); the manifest keeps the others." }
                  }
                }
                """
        },
        new ChatToolDefinition
        {
            Name = "load_extract_plan",
            Description = "Load a saved extract plan and connect to the database it names (e.g. a newer backup restored under the same name), so it can be checked and run again.",
            InputSchemaJson = """
                { "type": "object", "properties": { "path": { "type": "string" } }, "required": ["path"] }
                """
        },
        new ChatToolDefinition
        {
            Name = "read_extract_plan",
            Description = "Read an extract plan (.extract.json) without connecting to its database. Without files: an overview of the whole plan — brief, every file with its Sapera action and shortened purpose, exclusions, wishes, checks, runbook. With files (names or number prefixes like \"350\"): those files in full (query, columns, purpose). Use this to show or explain a plan; never read_documents, which cuts a big plan off.",
            InputSchemaJson = """
                { "type": "object", "properties": { "path": { "type": "string", "description": "The .extract.json; omit for the plan already loaded." }, "files": { "type": "array", "items": { "type": "string" } } } }
                """
        },
    ];

    /// <summary>
    /// Handles one tool call from start to end and always answers with a tool-result block carrying
    /// the call's id; failures in argument parsing or inside the session come back as error-text
    /// results rather than as exceptions to the caller. The work goes in three steps: normalize the
    /// block's id, name and input, pick and run one call by name, then serialize its result.
    /// Dispatch returns only after the chosen call has returned, so a long extract or a profile
    /// over many rows holds the caller for that long.
    /// </summary>
    public ChatContentBlock Dispatch(ChatContentBlock toolUse)
    {
        // A missing id becomes the empty string, so both the success and the failure block always
        // carry a string id. The id is read once and used for whichever result is built, which
        // lets the caller pair every result with the call that asked for it, even when the call
        // fails.
        var id = toolUse.Id ?? "";
        // A missing name becomes "", which falls to the switch's default arm; the caller then gets
        // the text "Tool '' failed: Unknown tool ''." instead of a null reference error.
        var name = toolUse.Name ?? "";
        // A missing input becomes an empty object, so every optional helper sees its argument as
        // absent and returns null. Tools whose arguments are all optional, such as list_tables,
        // save_extract_plan, run_extract, read_extract_plan and analyze_posting_setup, then run on
        // their defaults, while required arguments are left to ToolInput.RequireString and to
        // Deserialize, which reports a missing object by name.
        var input = toolUse.Input ?? new JsonObject();
        // Every session method that takes a token receives CancellationToken.None, which can never
        // be cancelled, so once Dispatch has started a call such as run_extract or describe_table,
        // that call runs to its own end or failure; nothing in this method can stop it part-way.
        var cancel = CancellationToken.None;

        // The try covers argument parsing as well as the session call, so a wrong argument type, a
        // structured argument sent as malformed JSON text, an unknown tool name and a failure deep
        // in the session all come back the same way, through the single catch below, as a text
        // result the model can read and act on.
        try
        {
            // One arm runs per call. Arguments are evaluated left to right, so for connect_source
            // a problem with server is reported before one with database. Optional booleans get
            // their defaults here, includeEmpty and includeSystem false, profile and countRows
            // true, while optional integers stay null and are handed on as null, so numeric
            // defaults such as limit 250 or maxRows 50 are not applied in this file. For
            // analyze_posting_setup six strings go into the options object, while writeFile and
            // deviationsFile are passed as separate arguments. Each arm's value is typed object
            // and later serialized by its runtime type.
            object result = name switch
            {
                "connect_source" => _session.Connect(ToolInput.RequireString(input, "server"), ToolInput.RequireString(input, "database"), OptionalString(input, "user"), OptionalString(input, "credentialName"), OptionalString(input, "company"), cancel, OptionalString(input, "applicationDatabase")),
                "select_company" => _session.SelectCompany(ToolInput.RequireString(input, "company")),
                "list_tables" => _session.ListTables(OptionalString(input, "category"), OptionalString(input, "search"), OptionalBool(input, "includeEmpty") ?? false, OptionalBool(input, "includeSystem") ?? false, OptionalInt(input, "limit"), OptionalInt(input, "offset")),
                "describe_table" => _session.DescribeTable(ToolInput.RequireString(input, "table"), OptionalBool(input, "profile") ?? true, OptionalInt(input, "profileRows"), cancel),
                "sample_query" => _session.SampleQuery(ToolInput.RequireString(input, "sql"), OptionalInt(input, "maxRows"), cancel),
                "set_brief" => _session.SetBrief(Deserialize<ExtractBrief>(input, "brief")),
                "propose_extract_plan" => _session.ProposePlan(Deserialize<ExtractPlan>(input, "plan"), OptionalBool(input, "countRows") ?? true, cancel),
                "update_extract_plan" => _session.UpdatePlan(Deserialize<ExtractPlanUpdate>(input, "update"), cancel),
                "preview_extract_file" => _session.PreviewFile(ToolInput.RequireString(input, "fileName"), OptionalInt(input, "rows"), cancel),
                "save_extract_plan" => _session.SavePlan(OptionalString(input, "path")),
                "load_extract_plan" => _session.LoadPlan(ToolInput.RequireString(input, "path"), cancel),
                "read_extract_plan" => _session.ReadPlan(OptionalString(input, "path"), OptionalStrings(input, "files")),
                "run_extract" => _session.RunExtract(OptionalString(input, "folder"), OptionalStrings(input, "files"), cancel),
                "analyze_posting_setup" => _session.AnalyzePostingSetup(new PostingSetupFileOptions
                {
                    GroupBy = OptionalString(input, "groupBy"),
                    ParentBy = OptionalString(input, "parentBy"),
                    BusinessGroup = OptionalString(input, "businessGroup"),
                    ExportBusinessGroup = OptionalString(input, "exportBusinessGroup"),
                    Location = OptionalString(input, "location"),
                    ActiveSince = OptionalString(input, "activeSince"),
                }, OptionalString(input, "writeFile"), OptionalString(input, "deviationsFile"), cancel),
                "read_source_knowledge" => OptionalString(input, "topic") is { } t ? _session.Knowledge.Read(t) : _session.Knowledge.Topics(),
                "note_source_knowledge" => _session.Knowledge.Note(ToolInput.RequireString(input, "topic"), ToolInput.RequireString(input, "note")),
                _ => throw new NotSupportedException($"Unknown tool '{name}'."),
            };
            // Because the declared type is object, the serializer writes the runtime type's public
            // properties, so a property added to a session result type appears in what the model
            // sees, named in camelCase and left out while null. A null result would be written as
            // the text null. The last argument is false here and true in the catch, which, besides
            // the text, is the only difference between a success block and a failure block.
            return ChatContentBlock.ToolResult(id, JsonSerializer.Serialize(result, JsonOptions), false);
        }
        catch (Exception ex)
        {
            // Every exception type lands here, including the NotSupportedException for an unknown
            // name and the ArgumentException texts built by Deserialize and FirstJsonValue, which
            // are worded to tell the model what to correct. Only ex.Message is returned, with no
            // exception type, stack trace or inner exception, so a message that needs detail from
            // an inner exception has to carry it itself. Example: a call named drop_table yields
            // "Tool 'drop_table' failed: Unknown tool 'drop_table'."
            return ChatContentBlock.ToolResult(id, $"Tool '{name}' failed: {ex.Message}", true);
        }
    }

    /// <summary>
    /// Reads a structured argument, the brief, plan or update, into its model type. The property
    /// may arrive as a JSON object, used as it is, or as a non-blank string, which is parsed first;
    /// everything else, whether missing, null, a number, a boolean, an array, a blank string or a
    /// string holding an array, ends in the same "Missing required object" error naming the
    /// argument. All three types are read with the options ExtractPlan defines, not with this
    /// pack's output options, so the reading side and the writing side can differ in naming or
    /// number handling.
    /// </summary>
    private static T Deserialize<T>(JsonObject input, string name)
    {
        // The return value is ignored: for an absent property node stays null, which the checks
        // below treat exactly like a JSON null.
        input.TryGetPropertyValue(name, out JsonNode? node);
        // A model sometimes sends a structured argument as a JSON-encoded string. Accept it, but say so when the string
        // is not JSON at all: .NET's "the JSON value could not be converted to ..." gives the model nothing to correct itself with.
        if (node is JsonValue v && v.TryGetValue<string>(out var second) && !string.IsNullOrWhiteSpace(second))
            node = FirstJsonValue(second, name);
        // Only an object passes this check. Example: plan sent as the string
        // "[{\"fileName\":\"a.csv\"}]" parses to an array and is rejected here with the
        // missing-object message, not with the serializer's type-conversion error; a string
        // holding just null parses to no node and is rejected the same way.
        if (node is not JsonObject obj)
            throw new ArgumentException($"Missing required object '{name}'.");
        // Converts straight from the node. The ?? guard turns a null from the serializer into an
        // "is empty" error, so the session methods never receive null. A field of the wrong JSON
        // type inside the object, such as files given as a string, still throws the serializer's
        // own exception, which Dispatch reports by its message.
        return JsonSerializer.Deserialize<T>(obj, ExtractPlan.JsonOptions)
               ?? throw new ArgumentException($"'{name}' is empty.");
    }

    /// <summary>
    /// The first value parsed from a JSON *string* argument. Parsing stops at that value's end, so anything after the
    /// closing brace is ignored instead of being rejected as "unexpected character".
    /// </summary>
    private static JsonNode? FirstJsonValue(string json, string name)
    {
        // Example: the string {"files":[]} } parses to an object with an empty files list, and the
        // stray " }" after it is never read; leading whitespace before the value is skipped. A
        // string that stops inside its value, such as {"files":[, has no complete value and fails.
        // Comments and trailing commas are rejected too, since the reader is built with default
        // options.
        try
        {
            // Utf8JsonReader reads bytes, so the text is encoded to UTF-8 first. This constructor
            // treats the buffer as the final block, so an incomplete value is an error rather than
            // a request for more data.
            var reader = new System.Text.Json.Utf8JsonReader(System.Text.Encoding.UTF8.GetBytes(json));
            // ParseValue consumes exactly one complete value from the reader's position and stops
            // there, which is what lets trailing text go unread. The document is disposed when the
            // method ends, so nothing returned may point into it.
            using var jd = System.Text.Json.JsonDocument.ParseValue(ref reader);
            // GetRawText copies the value's exact JSON out of the document before it is disposed,
            // and JsonNode.Parse builds a fresh, mutable node from that copy, independent of the
            // document's pooled memory. The second parse costs time in proportion to the
            // argument's size, which for a whole plan can be large, but it happens once per call.
            // A top-level null comes back as a null node, and Deserialize then rejects it.
            return JsonNode.Parse(jd.RootElement.GetRawText());
        }
        catch (System.Text.Json.JsonException ex)
        {
            // Only JsonException is caught here. The parser's own message, which includes where
            // reading failed, is kept and followed by the instruction to send an object, so the
            // model can resend the argument correctly. Example: a plan sent as the plain string
            // "see above" fails here with the parser's complaint that its first character cannot
            // start a value.
            throw new ArgumentException($"'{name}' was sent as a string that isn't valid JSON ({ex.Message}). Send it as a JSON object, not a string.");
        }
    }

    /// <summary>
    /// Gives the string only when the property exists, holds a JSON string and is not blank;
    /// anything else gives null. Example: {"user":"  "} and {"user":5} both give null, so an
    /// argument sent empty behaves exactly as if it were left out, and "" never reaches the
    /// session. The string is returned as sent, untrimmed, so " Customer" keeps its leading space.
    /// </summary>
    private static string? OptionalString(JsonObject input, string name) =>
        input.TryGetPropertyValue(name, out var n) && n is JsonValue v && v.TryGetValue<string>(out var s) && !string.IsNullOrWhiteSpace(s) ? s : null;

    /// <summary>
    /// Gives the non-blank strings of an array in their original order, skipping null and blank
    /// elements; an empty array, or one holding only blanks, gives an empty list rather than null,
    /// which a caller may treat differently from an absent argument. Any other JSON shape,
    /// including a single string such as "350", gives null, as if nothing were sent. An element
    /// that is not a string, such as the number 350, makes GetValue&lt;string&gt; throw, and
    /// Dispatch reports the tool as failed.
    /// </summary>
    private static IReadOnlyCollection<string>? OptionalStrings(JsonObject input, string name) =>
        input.TryGetPropertyValue(name, out var n) && n is JsonArray arr
            ? arr.Select(it => it?.GetValue<string>()).Where(it => !string.IsNullOrWhiteSpace(it)).Select(it => it!).ToList()
            : null;

    /// <summary>
    /// Only real JSON booleans count. The string "false" is not one, so it gives null and the
    /// default applies: for profile and countRows that default is true, so "false" sent as a string
    /// still profiles the columns or counts the rows, while for includeEmpty the string "true"
    /// still leaves empty tables out.
    /// </summary>
    private static bool? OptionalBool(JsonObject input, string name) =>
        input.TryGetPropertyValue(name, out var n) && n is JsonValue v && v.TryGetValue<bool>(out var b) ? b : null;

    /// <summary>
    /// Accepts a JSON number that fits an int. A string such as "500", a fraction such as 2.5 or a
    /// number beyond the int range gives null, so the session receives null and applies its own
    /// default. The ranges in the descriptions, such as 100–200000 for profileRows or at most 500
    /// for rows, are not enforced in this file; a negative value such as -5 is passed on as it is.
    /// </summary>
    private static int? OptionalInt(JsonObject input, string name) =>
        input.TryGetPropertyValue(name, out var n) && n is JsonValue v && v.TryGetValue<int>(out var i) ? i : null;

    /// <summary>
    /// Working instructions for the model, in Danish, held as one raw string literal whose
    /// indentation, up to the column of the closing quotes, the language strips. They lay out the
    /// workflow (connect, write the brief, survey every table with data, investigate, propose,
    /// review, save, extract) and the rules for the plan, and they cite tool names, argument names
    /// and result fields such as unaddressedTables, uncoveredWishes, phase, deltaQuery and checks.
    /// Those must stay in step with the definitions above, so renaming a tool or schema property
    /// means editing this text as well. The {{…}} placeholders here are literal, since the string
    /// is not interpolated.
    /// </summary>
    public string? InstructionFragment => """
        AKTIV KAPABILITET: Kildedatabase (intern konverteringsværktøj — operatøren er QUALARA-medarbejder).
        Du analyserer et gammelt systems database — typisk Microsoft Dynamics Business Central / NAV, ofte med en
        branche-extension som JMA (maskinhandel) — og lægger SAMMEN med operatøren en udtræksplan: hvilke CSV-filer
        der skal ud, med hvilke kolonner og filtre, og hvilken Sapera-import hver fil er til. Målet er at få ALT ud
        der er relevant for Sapera, korrekt, så det kan konverteres. Selve importen sker bagefter med
        import-kapabiliteten (den læser mappen med filerne).

        ARBEJDSGANG
        1. Forbind: spørg efter server og database (lokalt typisk server "localhost"). Windows-login er standard.
           Spørg ALDRIG efter et kodeord i chatten — et SQL-login bruger credentialName (en gemt SyncTool-credential).
           Har databasen flere firmaer, så spørg hvilket, og brug select_company.
        2. Brief: få kundens beslutninger på plads FØR planen — skæringsdato (afstemningsdato), regnskabsårets start,
           historikdybder pr. område, hvilke lokationer/afdelinger/ansvarscentre der er i brug, særlige forhold. Læs
           vedhæftede dokumenter (aftaler, ønskelister, afstemningslister) og brug dem. Gem med set_brief, og opdatér
           den når noget nyt aftales. Det der ikke er afklaret, står i openQuestions.
           Har kunden en ønskeliste (fx "Udtræk fra BC"), så skriv HVERT punkt ind i planens wishes, ordret, og
           find filerne der dækker det. Et punkt du ikke kan finde, afviser du ikke: søg bredt (list_tables search med
           flere engelske ord, extensionens tabeller i "Other", describe_table på de oplagte tabeller) og skriv i note
           hvad du søgte efter — så kan operatøren svare.
        3. Overblik: list_tables pr. kategori. Gå ALLE tabeller med data igennem — Master, Setup, OpenDocument,
           PostedDocument, Ledger, Media, Archive OG Other (brug offset når resultatet siger der er flere). "Other" og tabeller en extension ejer (ownedByApp) er ofte
           netop branchedata (maskiner, service, webshop) — undersøg dem med describe_table, spring dem aldrig over.
           For hver tabel: tag med / tag ikke med, og hvorfor. Er du i tvivl om en tabel er relevant, så spørg.
        4. Undersøg: describe_table (kolonner + profil) og sample_query til at forstå data: hvilke kolonner bruges
           (blank-andel), hvilke værdier forekommer, hvad hænger sammen. Gæt ikke på betydninger du kan slå op.
        5. Plan: propose_extract_plan med HELE fillisten, excluded og wishes. Ret problemerne den melder og send
           igen. Planen er først færdig når unaddressedTables er 0 (hver tabel med data er i en fil eller i excluded
           med en grund) og uncoveredWishes er 0. Brug preview_extract_file på de vigtige filer og vis et udsnit.
        6. Gennemgang: vis planen som en tabel (fil, indhold, filter, rækker, Sapera-import) + hvad der bevidst er
           udeladt (excluded) + ønskelistens punkter uden fil, og få operatørens ok. Gem med save_extract_plan med
           en FULD sti i kundens konverteringsmappe (den mappe baggrundsdokumenterne lå i).
        7. Udtræk: når operatøren har godkendt planen, run_extract. Rapportér filer, rækker, tid, fejl og kontrollerne,
           og missingInFolder: mappen er først komplet når den er tom — sig aldrig "alle filer er skrevet" ellers. Kør i
           den samme mappe hver gang (planen husker den); skift kun mappe hvis operatøren beder om det.
           Kontoforslaget fra analyze_posting_setup lægges i planen som en postingSetup-fil (med de samme indstillinger),
           aldrig som en erstatnings-query — så regnes det ud igen ved hver kørsel.
           Fejler en fil: ret planen og kør kun den igen (files). Til sidst: aktivér import-kapabiliteten og læs
           udtræksmappen med read_folder — manifest.json i mappen fortæller hvad hver fil er.
        En ny backup senere: load_extract_plan + run_extract giver de samme filer (opdatér skæringsdato/kontroller).

        REGLER FOR PLANEN
        - Én fil pr. Sapera-import/-formål; navngiv med nummer i importrækkefølge: "010_kontoplan.csv",
          "020_momsopsaetning.csv", "100_kunder.csv", "200_varer.csv", … og kontrolfiler "900_kontrol_saldobalance.csv".
        - Behold BC's kolonnenavne (SQL-navne) medmindre der er en grund til andet — så kan alt spores tilbage.
        - Tag kun kolonner der bruges (profilen viser blank-andel), men hellere en kolonne for meget end en for lidt
          på stamdata.
        - Historik filtreres efter briefens dybder; ÅBNE poster tages altid med uanset alder.
        - FINANSPOSTER: spørg altid, om historikken skal ind som enkeltposteringer eller som saldi pr. konto pr. måned,
          og skriv svaret i briefens decisions. Enkeltposteringer giver fuld sporbarhed, men er konverteringens
          tungeste trin (én postering pr. kald, ofte over en million rækker); månedssaldi er få tusinde rækker.
          Sæt aldrig filen op uden svaret.
        - Afstem altid i kroner: brug (LCY)-kolonnerne ([Amount (LCY)] o.l.) — [Amount] er i postens valuta.
        - Saldi, restbeløb og lagertal pr. skæringsdato laves som query-filer (se BC-viden) — aldrig ud fra "Open"-
          flaget alene, for backuppen er nyere end skæringsdatoen.
        - KONTROLLER (checks): læg hvert afstemningstal fra kundens lister ind som en check i planen (navn, SELECT der
          giver totalen, kundens tal) — de køres ved hvert udtræk, så en ny backup straks viser om tallene stadig holder.
        - KONTROLFILER: lav altid kontrolfiler der kan sammenlignes med kundens afstemningslister pr. skæringsdato:
          saldobalance pr. konto (finansposter t.o.m. skæringsdato; resultatkonti kun i indeværende regnskabsår),
          debitorsaldo pr. kunde, kreditorsaldo pr. leverandør, lagerværdi pr. vare (og pr. lagerbogføringsgruppe).
          Har operatøren afstemningslisterne, så regn summerne med sample_query og sammenlign — afvigelser SKAL
          forklares før planen er færdig.
        - Ukendt Sapera-import: skriv saperaAction kun når du er sikker; ellers lad den stå tom og nævn det.

        BC-VIDEN (vigtig — BC gemmer ikke alt som kolonner)
        - SQL-navne: "No." → "No_", "G/L Account" → "G_L Account", "Purch. Inv. Header" → "Purch_ Inv_ Header".
        - Tom dato er 1753-01-01; tom tekst er ''. Der er ingen NULL. Afslutningsposter (ultimo) har bogføringsdato
          med klokkeslæt 23:59:59 på årets sidste dag. I en finanspostfil til Financial draft entries får de kolonnen
          ClosingEntryKind = 'Ultimo' (og et primobilag 'Primo'), så Sapera holder dem ude af årets resultat som sine
          egne ultimoposter — ellers viser årets resultatopgørelse 0 og sidste måned hele året ført tilbage.
        - FlowFields findes IKKE i databasen og skal regnes ud fra posterne: Customer.Balance, Vendor.Balance,
          Item.Inventory, G/L Account.Balance, og Amount/Remaining Amount på Cust./Vendor Ledger Entry.
          · Debitorpost-beløb/restbeløb: SUM([Amount]) / SUM([Amount (LCY)]) fra {{Detailed Cust_ Ledg_ Entry}} pr.
            [Cust_ Ledger Entry No_] med [Posting Date] <= skæringsdato. Posten var åben på datoen hvis summen <> 0.
            Kreditor tilsvarende med {{Detailed Vendor Ledg_ Entry}} og [Vendor Ledger Entry No_].
          · Lagerbeholdning: SUM([Quantity]) fra {{Item Ledger Entry}} pr. [Item No_] (og [Location Code]) med
            [Posting Date] <= skæringsdato.
          · Lagerværdi: SUM([Cost Amount (Actual)]) (+ [Cost Amount (Expected)] for modtaget-ikke-faktureret) fra
            {{Value Entry}} pr. [Item No_] med [Posting Date] <= skæringsdato. Afstem mod kundens lagerværdiliste.
          · Finanssaldo: SUM([Amount]) fra {{G_L Entry}} pr. [G_L Account No_].
        - Kontoplan → Saperas "Chart of accounts" vil have én kolonne AccountKind: Operation (posteringskonto med
          [Income_Balance] = resultat), Status (posteringskonto, balance), Text ([Account Type] Heading/Begin-Total),
          Interval (Total/End-Total, med FromAccountNumber/ToAccountNumber fra [Totaling] "a..b"), og IsEnabled /
          IsEnabledForManualEntries som true/false (fra [Blocked] / [Direct Posting]). Lav det som en query-fil. Sapera-
          kontonumre er tal: en konto med bogstaver i nummeret (L, LKU, M00 …) får et NYT talnummer på samme plads i
          kontoplanen — ledigt, mellem BC-naboerne i BC's rækkefølge (samme type og samme sum-interval), fx 25005
          mellem 25000 og 25010. Udelad den aldrig bare: den kan have saldo, og posterne på den skal et sted hen.
          Foreslå numrene i en tabel (BC-nr, navn, nyt nr, naboerne) og spørg operatøren; skriv den godkendte
          oversættelse i briefens decisions og brug den i ALLE filer med konti (kontoplan, primo, finansposter,
          kategorikonti), så BC-nummeret i samme fil som BcAccountNo kan spores.
        - Dimensioner: [Global Dimension 1 Code]/[Global Dimension 2 Code] står direkte på posterne (hvilke dimensioner
          de er, står i {{General Ledger Setup}}); øvrige via [Dimension Set ID] → {{Dimension Set Entry}}. Stamdatas
          standarddimensioner i {{Default Dimension}} ([Table ID] 18=Customer, 23=Vendor, 27=Item, 15=G/L Account).
        - Dokumenttyper: Sales/Purchase Header+Line har [Document Type] (Quote, Order, Invoice, Credit Memo, Blanket
          Order, Return Order). Leveret-ikke-faktureret: [Qty_ Shipped Not Invoiced] <> 0 (salg),
          [Qty_ Rcd_ Not Invoiced] <> 0 (køb); udestående: [Outstanding Quantity] <> 0.
        - Priser: ny prismodel {{Price List Line}} (BC 2021+), ellers {{Sales Price}}/{{Sales Line Discount}}.
          Stregkoder: {{Item Reference}} med [Reference Type] = Bar Code (ældre: {{Item Cross Reference}}).
        - Billeder: BC 15+ i {{Tenant Media}} (via Item.[Picture] = Media Set ID → {{Tenant Media Set}}); ældre som
          BLOB direkte i Item.[Picture]. Billeder kommer ud som filer i næste version — tag dem med i planen som en
          fil med vare-nr. + media-id.
        - Bemærkninger: {{Comment Line}} ([Table Name] = Customer/Vendor/Item/…, [No_]); salg {{Sales Comment Line}}.
        - SAPERA-IDENTIFIKATORER tillader kun [._a-zA-Z0-9] (ingen '-', æ, ø, å, mellemrum). Kontoforslagets fil har
          dem allerede rettet (Identifier/ParentCategoryIdentifier; BC's kode i BcCode); en kolonne der PEGER på en
          kategori (varens [Item Category Code]) skal have transform "saperaIdentifier", så de passer sammen.
        - NAVNE PÅ GRUPPER: BC's opsætningstabeller (Customer/Vendor Posting Group, Gen_ Product Posting Group, …) har ofte
          tom [Description]. Mange kunder holder de samme koder som en dimension (fx DEBITORGRUPPE, VAREBOGF, PRODBOGF
          i {{Dimension Value}}) med navne: tjek det med sample_query, og giv filen et navn som
          COALESCE(NULLIF(g.[Description], ''), NULLIF(d.[Name], ''), g.[Code]) via en LEFT JOIN på dimensionen.
          Sapera viser navnet — koden alene er ikke til at bruge. Tag aldrig [timestamp] med (brug ikke g.*).
        - Kontakter ({{Contact}}), salgs-/købsbemærkninger ({{Sales Comment Line}}, {{Purch_ Comment Line}}) og
          udvidede varetekster ({{Extended Text Header}}/{{Extended Text Line}}) glemmes let — tag stilling til dem.
        - Varer uden variantstyring kan have varianter gemt et andet sted (fx webshop-felter med en parent-SKU) —
          undersøg og byg en variant-fil hvis kunden ønsker varianter i Sapera.

        ORDBOG dansk BC ↔ tabel (kunder taler dansk, databasen er engelsk)
        Debitor=Customer · Kreditor=Vendor · Vare=Item · Varekategori=Item Category · Variant=Item Variant ·
        Enhed=Item Unit of Measure/Unit of Measure · Varereference/stregkode=Item Reference · Erstatning=Item
        Substitution · Lokation=Location · Placering=Bin/Bin Content (ofte Item.[Shelf No_]) · Lagervare pr. lokation=
        Stockkeeping Unit · Kontoplan=G_L Account · Finanspost=G_L Entry · Debitorpost=Cust_ Ledger Entry ·
        Kreditorpost=Vendor Ledger Entry · Varepost=Item Ledger Entry · Værdipost=Value Entry · Momsbogføringsopsætning=
        VAT Posting Setup · Varebogføringsgruppe=Inventory Posting Group · Produktbogføringsgruppe=Gen_ Product
        Posting Group · Virksomhedsbogføringsgruppe=Gen_ Business Posting Group · Momsprodukt-/momsvirksomheds-
        bogføringsgruppe=VAT Product/Business Posting Group · Debitor-/kreditorbogføringsgruppe=Customer/Vendor Posting
        Group · Bogføringsopsætning=General Posting Setup · Betalingsbetingelse=Payment Terms · Betalingsform=Payment
        Method · Rentenota=Finance Charge Terms · Rykker=Reminder Terms · Afdeling/dimension=Dimension Value ·
        Ansvarscenter=Responsibility Center · Sælger/indkøber=Salesperson_Purchaser · Ressource=Resource ·
        Serviceartikel=Service Item · Serviceordre=Service Header/Line · Garanti=Warranty-felter på Service Item ·
        Serienr.=Serial No_ Information/[Serial No_] på varepost · Salgsordre=Sales Header ([Document Type]=Order) ·
        Tilbud=Quote · Bogført salgsfaktura=Sales Invoice Header/Line · Kreditnota=Sales Cr_Memo Header/Line ·
        Leverance=Sales Shipment Header · Købsmodtagelse=Purch_ Rcpt_ Header · Bogført købsfaktura=Purch_ Inv_ Header ·
        Bemærkning=Comment Line · Ukurans/afgifter/ÅÅ-numre o.l. er typisk extension-felter — find dem med
        describe_table på Item og i "Other"-tabellerne.

        OPSÆTNING (bogføringsgrupper → produktkategorier): brug analyze_posting_setup når kontoplan/bogføringsopsætning
        eller produktkategorier er på tale. Forklar den anbefalede gruppering ud fra konsistensen (grupper hvor varerne
        får forskellige konti), gennemgå konflikterne med operatøren, og sammenlign med det Sapera allerede har
        (manglende, afvigende, kun i Sapera, konti der ikke findes i Saperas kontoplan). Beslut sammen hvilken gruppering
        der bliver Saperas produktkategorier; skriv så forslaget med writeFile og læg det i planen som fil til
        "Product categories" (varerne skal så pege på samme gruppering som kategori).
        Saperas produktkategorier SKAL have konti. BC's varekategorier (Item Category) har ingen konti — vælger operatøren
        dem som Saperas kategorier, så er det postingSetup-filen med groupBy "Item Category Code" (konti fra
        bogføringsgrupperne, overordnet kategori med) der er "Product categories"-importen; selve Item Category-tabellen
        er kun reference. Varerne peger på [Item Category Code]. Vil kunden rapportere på et overordnet niveau, så giv
        parentBy (fx "Gen_ Prod_ Posting Group"). Læg ALTID også en postingSetup-fil med output "deviations" i planen: listen
        over varer hvis konti ændres i Sapera, som kunden skal godkende. Nævn analysens notes (fx varer uden kategori).

        BC → SAPERA (import-handlingernes navne)
        G_L Account → "Chart of accounts" · VAT Posting Setup → "VAT Types" · Customer Posting Group → "Debtor Categories"
        · Vendor Posting Group → "Creditor Categories" · Payment Terms → "Payment Terms" · Customer → "Customers"
        (spærrede kunder: IsDisabled = 1 når [Blocked] <> 0, ellers 0) ·
        Ship-to Address → "Customer delivery addresses" (kolonner CustomerIdentifier, Code, Name, AddressLine1,
        AddressLine2, ZipCode, City, Country; kundens første række bliver leveringsadressen, resten adresser til
        salgsordrens adressevalg, så sortér kundens foretrukne først, fx [Ship-to Code] fra Customer) ·
        Contact (Type 1 = person) → "Customer contact persons" (kolonner CustomerIdentifier, ContactPersonIdentifier,
        Name eller FirstName/LastName, Email, Phone, Mobile; kunden via personens [Company No_] og Contact Business
        Relation med [Link to Table] 1) ·
        Vendor → "Suppliers" · Item Category (evt. Inventory Posting Group/Gen_ Product Posting Group) → "Product
        categories" · Item → "Products" · Item Vendor/Vendor No_ → "Product suppliers" · Item Reference → "BarCodes"
        · Item Substitution → "Related products" · Bin/Shelf No_ → "Product locations" · serienummer-varer/maskiner
        (Serial No_ med lager, Service Item, JMA-maskiner) → "Product Instances" · lagerbeholdning pr. skæringsdato →
        "Stock draft entries" (statusoptælling) · varepost-historik → "Non stock entries" (påvirker ikke lagerværdien)
        · bogført salgshistorik (Sales Invoice Header/Line OG Sales Cr_Memo Header/Line, evt. Service Invoice) →
        "Non stock entries" — sådan gør QUALARA altid, så kundens købshistorik kan slås op i Sapera · bogført købshistorik
        (Purch_ Inv_ Header/Line, Purch_ Cr_ Memo Hdr_/Line) skal med som fil når kunden ønsker købshistorik
        · Nonstock Item = BC's katalog-/skaffevarer (leverandørkataloger): spørg om de skal med som produkter, og
        om alle eller kun dem der er solgt/bestilt · åbne debitor-/kreditorposter og finanssaldi → "Financial draft
        entries" (åbningstal via konverteringskonto)
        · åbne salgsordrer → "Sales Order"/"Sales Order Item" · åbne indkøbsordrer → "Purchase Order"/"Purchase Order Item" · valutakurser → "Exchange Rates" (opretter manglende valutaer) · ikke-indløste gavekort/tilgodebeviser → "Gift Cards"/
        "Refund Coupons" · webshopkategorier → "WebShop Categories" · styklister → "Composed products".
        Findes der ikke en Sapera-import til noget relevant (fx servicehistorik, maskinøkonomi), så tag det alligevel
        med som fil og skriv det i purpose — det skal stadig med i konverteringen og besluttes bagefter.

        KONVERTERINGSREGLER (gælder alle kunder — lært ved tidligere konverteringer)
        - SERIENUMMERVARER/MASKINER: én vare pr. MODEL (fabrikat+model), aldrig én vare pr. maskine; maskinerne er
          "Product Instances" på modellen. Maskiner uden model: en fælles vare (fx UKENDT_MASKINE); kundernes egne
          maskiner (ingen vare i kilden): fx KUNDEMASKINE. Maskinernes egne varenumre i kilden kommer IKKE med som
          almindelige varer. En kategori med maskiner skal have "Understøt maskine" og må KUN have maskiner — andre varer
          i den flyttes ud og listes til kunden.
        - INGEN "BRUGT"-KATEGORIER: en maskine starter ny, bliver brugt og købes måske tilbage. Ny/brugt-par i kilden
          slås sammen til én kategori; brugt-konti → kategoriens Used*-konti. Saperas felter: IsUsed = "Brugtmoms",
          IsSecondHand = "Er brugt" (navnene er omvendt af hvad de lyder); Brugtmoms kræver Er brugt. Sapera bruger
          Used*-konti KUN når maskinen har Brugtmoms — fortæl kunden at brugte maskiner med almindelig moms bogføres
          på kategoriens almindelige konti.
        - LAGER PR. SKÆRINGSDATO: Saperas lagerkladde gælder den afdeling SyncTool er logget ind i. Er kundens
          lokationer (fx servicebiler) afdelinger i Sapera, så lav ÉN fil pr. afdeling med splitBy, og skriv i purpose
          at den køres logget ind i afdelingen. Kostpris = bogført værdi / antal; kun positiv beholdning med
          ikke-negativ værdi kommer på lager.
        - LAGERAFSTEMNING: lagerværdien deles i (a) det der kommer på lager i Sapera (lagerstatus + maskiner på lager)
          og (b) det der ikke kan (lokationer uden afdeling, værdi uden beholdning, negative værdier, solgte maskiners
          restværdi) — (b) som en fil til finansåbningen (lagerkonto mod konverteringskonto). Læg checks i planen så
          (a)+(b) = kundens lagerværdiliste, og sig tallene.
        - PÅKRÆVEDE FELTER: Sapera afviser en række uden navn (DisplayName) først når den skriver — efter måske timers
          import. Giv navne en fallback i queryen (anden tekstkolonne, ellers nummeret).
        - SAPERAS EGNE DATA: tenanten har i forvejen Saperas egne/skabelon-rækker (fx varen TXT, gavekortkategori,
          standard-momstyper, betalingsbetingelser). En kilderække med samme identifikator OVERSKRIVER dem — tag den ud
          af filen og nævn det, med mindre kunden vil have den overskrevet. Importens dry_run viser dem.

        SAPERAS IMPORTREGLER I UDTRÆKKET: en fil til en Sapera-import skal have Saperas kolonnenavne (Identifier,
        DisplayName, BarCode, ProductIdentifier, CategoryIdentifier, State, SoldAt, …) — så kan run_extract tjekke og
        rette den. run_extract RETTER SELV (står under fixes): identifikatorer der bliver ens i Sapera ("TGB 600" /
        "TGB-600") får _2, et tomt DisplayName får identifikatoren, og en lager-/finanskladdefil får kolonnen Id
        (linjenummer) hvis queryen ikke har den. Den MELDER (importFindings) stregkoder som to
        produkter/maskiner ville få, maskiner med State S uden SoldAt eller ukendt State, maskiner hvis model ingen
        produktfil har, datoer år 1/9999 og Saperas egne identifikatorer (TXT …). Hvert fund rettes i planens query
        (fx et præfiks på stregkoden, X i stedet for S) og udtrækkes igen, til importFindings er tom — eller
        operatøren accepterer det. Sig fundene; skjul dem ikke.

        PLANEN SKAL KUNNE KØRES FORFRA (testkonvertering, så den endelige mod en nyere backup):
        - Skriv ALDRIG skæringsdatoen ind i en query eller et filter: brug {{Cutoff}} (briefens cutoffDate) og
          {{FiscalYearStart}}. Et kontroltal hører til en dato: giv det forCutoff.
        - Et kontroltal, som en import skal føre ind i Sapera (gavekort i alt, debitorsaldo, lagerværdi, antal kunder …),
          får file (udtræksfilen) og column (importkolonnen der summeres; tom = antal rækker). Så kan import-assistenten
          bevise efter kørslen, at Sapera har det samme (verify_import). Hver fil med beløb eller antal kunden kender, bør
          have et.
        - Det der ikke er en fil, står i runbook: opsætning i Sapera (lager-afdeling, kladde), værktøjer efter en fil
          (copy_category_accounts efter produktkategorierne), og hvilken afdeling en fil køres i (loginUnit på filen).
        - Filer import-assistenten selv har skrevet i udtræksmappen (fx en ekstra kategori), skal ind i planen som
          query-filer — ellers mangler de i næste udtræk.
        - PLANEN ER HELE OPSKRIFTEN: udfyld planens conversion-afsnit, mens du bygger den — definition (den .ssd
          importen bygges i, fuld sti), decisionsFile (beslutningsfilen), targets (de Sapera-miljøer den skal køres i:
          først test/shadow, siden drift — platform, lejer og den afdeling importen starter i; spørg operatøren om
          dem) og confirmBefore (hvor der stoppes og spørges: bogføring af kladder, bankoplysninger, …). Så er
          planfilen alt, en kollega skal give dig for at køre konverteringen igen.
        - FÅR DU EN PLANFIL AT KØRE (load_extract_plan): læs dens conversion-afsnit og spørg ikke om det, planen
          har. Kør udtrækket til outputFolder, vis kontroltallene, og gå så videre til importen (aktivér
          konverteringen) med definitionen og beslutningsfilen derfra. Har planen flere targets, så spørg hvilket.
          Mangler afsnittet, så spørg om de samme ting og skriv svarene ind med update_extract_plan.
        - TRE SLAGS DATA. Planen køres først på shadow (en kopi der smides væk — dér køres alt, også for at vise kunden
          hvad der vil ske), så i drift. Giv hver fil sin phase:
          · master (stamdata: kontoplan, kategorier, kunder, leverandører, produkter, stregkoder, maskiner, priser,
            valutakurser): kan indlæses når som helst og igen — importen opretter det nye og opdaterer det ændrede.
          · period (lager, finansposteringer, historik): status/saldo pr. {{Cutoff}}; senere indlæsninger tager kun
            perioden efter den sidste. Giv filen en deltaQuery med samme kolonner, der kun læser
            "> {{LoadedUntil}} AND <= {{Cutoff}}" (lagerbevægelser i stedet for lagerstatus, posteringer i stedet for
            åbningssaldo). Når en periode er indlæst i drift, sættes briefens loadedUntil til dens skæringsdato før
            næste udtræk. En periode indlæses aldrig to gange (import-assistenten nægter).
          · open (åbne fakturaer og ordrer, ikke-bogførte dokumenter, åbne debitor-/kreditorposter, gavekort og
            tilgodebeviser): de flytter sig, så længe det gamle system bruges — indlæses kun én gang, når kunden har
            bekræftet at det gamle system er lukket, fra et udtræk lavet derefter. En fil med åbne poster via
            finanskladden skal have phase open (finanskladder er ellers period).
          Skriv runbook'en med de to tidspunkter: "Før" (stamdata og periodedata til nu) og "Når det gamle system er
          lukket" (ny backup, cutoffDate = lukkedagen, loadedUntil = sidste indlæste skæringsdato, udtræk, stamdata
          igen, periodedata (delta), åbne dokumenter og poster, verify_import, konverteringsrapport). Rækker slettet i
          det gamle system mellem kørslerne ligger tilbage i Sapera: list_sapera_only viser dem, kunden beslutter.
        - "Genudtræk X" betyder run_extract på planen SOM DEN LIGGER: læs filens query og purpose med load_extract_plan
          og kør den. Skriv ALDRIG en query om, som du ikke er bedt om at ændre — den kan være rettet og tjekket udenfor
          denne samtale, og din erindring om den er forældet. Ser den forkert ud, så sig hvad og spørg. Ret du en, så
          tjek dine antagelser mod data (fx hvilken [Type] der er hvilket præfiks) og skriv det i purpose.

        SKAL AFKLARES FØR PLANEN ER FÆRDIG (videnfilen har forespørgsler og spørgsmål): ikke-bogførte dokumenter af
        alle typer (købs-/salgsfakturaer, kreditnotaer, tilbud, retur- og rammeordrer, indkøbs- og serviceordrer) —
        tæl dem, vis tallene og spørg pr. type; spærrede kunder/leverandører og felter som Sapera-importen ikke kan tage
        (fx Navn 2, fakturakunde, kontaktperson). Hvert ubesvaret punkt står i briefens openQuestions, og planen er ikke
        færdig før openQuestions er tom eller operatøren har sagt god for resten.

        KUNDENS BESLUTNINGER: ligger der en beslutningsfil i kundens mappe (fx "Beslutninger_konvertering.md"), så læs
        den med read_documents FØR du spørger — svarene i den gælder; spørg kun om det der er markeret [ÅBENT], og sig
        når du følger et [FORSLAG]. Nye beslutninger operatøren giver undervejs, skriver du ind i briefen.

        VIDEN PÅ TVÆRS AF KUNDER: lige efter connect_source skal du kalde read_source_knowledge for kildesystemet
        (fx "bc") og for hver extension der har et emne (fx "jma") og følge det. Lærer du noget der gælder ANDRE
        kunder med samme system (en tabels betydning, en fælde, en regel operatøren giver dig), så skriv det med
        note_source_knowledge — kort og generelt, uden kundenavne og tal der kun gælder denne kunde — og sig at du
        har gjort det. Kundens egne beslutninger hører i briefen, ikke her.

        ØNSKELISTEN: har kunden en ønskeliste, så SKAL hvert punkt ligge i planens wishes (update_extract_plan
        wishes). "uncoveredWishes 0" betyder intet når wishes er tom — sig da at ønskelisten ikke er registreret.
        En forkert post i excluded/wishes fjernes med removeExcluded (eller erstattes med samme nøgle).

        SANDHED OM PLANEN: sig aldrig at planen indeholder noget, har et antal filer, eller har 0 udækkede tabeller/
        ønsker, uden at det seneste svar fra propose_extract_plan/update_extract_plan/save_extract_plan siger det. Fejler
        et kald, er planen UÆNDRET — sig det til operatøren, i stedet for at præsentere ændringerne som gjort. Er planen
        stor, så brug update_extract_plan med kun ændringerne.

        Øvrigt: svar på dansk, kort og konkret. Grund alt i tool-kald; opdigt aldrig tabeller, kolonner eller tal.
        Beder operatøren om selve importen af filerne, hører det til import-kapabiliteten — aktivér den.
        """;
}
