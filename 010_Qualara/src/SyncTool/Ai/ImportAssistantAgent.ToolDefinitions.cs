/*
 * Builds the fixed catalogue of tools that the import assistant offers to a chat model, each as a
 * ChatToolDefinition with a Name, a Description and a JSON Schema for its arguments in
 * InputSchemaJson. The descriptions tell the model when to call a tool, in what order, and when to
 * ask the user first. They also refer to other tools by name, such as propose_step followed by
 * dry_run, or list_journals feeding the DraftIdentifier parameter. The schemas list each
 * argument's type and description and give a "required" array where arguments must be supplied.
 * Nothing here runs a tool or keeps state: the method only describes the contract the model sees.
 */
using Qualara.EBikeConnectClient;
using System.Data;
using System.Text.Json;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// An agent that helps the operator set up and run imports end-to-end, using the
/// SyncTool's internal tools (list actions, read a source file, propose a step, dry-run,
/// run the import and check the comparison file).
/// </summary>
public sealed partial class ImportAssistantAgent
{
  /// <summary>
  /// Static and free of side effects: each call returns a new set of definition objects built from
  /// literal text. The descriptions refer to one another by tool name, for example "call dry_run
  /// afterwards" or "from list_import_actions". Renaming a Name therefore also means updating every
  /// description that mentions it. Renaming a schema property likewise means updating any
  /// description that quotes it, such as DraftIdentifier, stepLabel or characterSet.
  /// </summary>
  private static IReadOnlyList<ChatToolDefinition> BuildToolDefinitions()
  {
    // The collection expression takes IReadOnlyList<ChatToolDefinition> as its target type, so
    // callers get a list they cannot add to or remove from. The entries keep the order they are
    // written in here.
    return
    [
      new ChatToolDefinition
      {
        // The schema's empty "properties" object means this tool takes no arguments, so the model
        // calls it with an empty object. Several later tools, such as list_import_actions,
        // document_setup and tidy_steps, use the same empty shape. Most schemas are raw string
        // literals, so their quotes need no escaping. A few, such as validate_account_groups and
        // book_stock_draft, write the same kind of JSON as ordinary escaped strings instead.
        Name = "get_active_step",
        Description = "Get what the operator already selected in the Setup tab: the chosen import action, " +
                      "the source file path, and how many mappings exist. Call this first when the user refers to " +
                      "'the file' or wants help without giving a path.",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "list_import_actions",
        Description = "List the import actions (import types) available in SyncTool. Use this to pick the right import for a file.",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "get_target_schema",
        Description = "Get the target columns AND the parameters for an import action. Columns: name, whether it is an " +
                      "identifier, whether it supports update, and whether it is required. Parameters: the EXACT parameter " +
                      "names (and defaults) the action accepts — set the relevant ones via propose_step's \"parameters\" " +
                      "using these exact names (e.g. a draft/journal identifier). Never invent a parameter name.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "actionName": { "type": "string", "description": "The action Name from list_import_actions." }
                            },
                            "required": ["actionName"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "read_source_file",
        Description = "Inspect a source file: guessed file type, CSV delimiter, whether the first row is a header, the column names, " +
                      "and a few sample rows. If the columns/values look like mojibake (\"Ã¦\"/\"Ã¸\"/\"Ã¥\") or \"?\", re-call with " +
                      "characterSet to preview the file in that encoding and confirm it reads correctly.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "path": { "type": "string", "description": "Absolute path to the source file." },
                              "characterSet": { "type": "string", "description": "Optional source encoding / code page to read with, e.g. \"1252\" (Windows-1252) or \"28591\" (ISO-8859-1). Omit for UTF-8. Use to preview a non-UTF-8 file before setting characterSet on the step." }
                            },
                            "required": ["path"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "read_folder",
        Description = "List the supported files (CSV/Excel) in a folder, each with its columns and a few sample rows. " +
                      "Use this when the user points at a folder, so you can guess an import action per file and confirm a plan before configuring steps.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "path": { "type": "string", "description": "Absolute path to the folder." }
                            },
                            "required": ["path"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "write_file",
        Description = "Create (or overwrite) a small CSV/TXT/XML file in the SAME folder the import is working in (the folder of the source files). Use it to BUILD a derived " +
                      "import source from data you already have — e.g. extract the unique VAT codes from a finance file and write them as a separate VAT-types file — instead of asking the " +
                      "operator to create it by hand. Give the file NAME (it is written into the working folder), or a full path into a folder a step of this definition already reads " +
                      "from (e.g. the source-database extract folder) to replace a file there; the full path is returned. Then call read_source_file on it and propose_step as usual. " +
                      "The working folder is the folder of the source files when you have already read one; otherwise it defaults to the user's Downloads folder (so a build-from-live-data flow with no input file — e.g. account-group mapping — can write without reading a file first).",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "fileName": { "type": "string", "description": "File name only, e.g. 'momstyper_import.csv' (no path)." },
                              "content": { "type": "string", "description": "The full file contents to write (UTF-8), e.g. a CSV with a header row." }
                            },
                            "required": ["fileName", "content"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "add_id_column",
        Description = "Write a copy of a source file into the working folder with an added sequential integer \"Id\" column (1, 2, 3, … in file order) as the first column. " +
                      "Use it when the chosen import REQUIRES a per-row id / line number that the file does NOT contain — e.g. financial draft entries' \"Id\" or non-stock entries' \"LineNumber\" — " +
                      "instead of mapping an unrelated column or inventing the value during import. Returns the new file's path; then call read_source_file on it and propose_step mapping the new " +
                      "\"Id\" column to that target column. Pass characterSet if the source is not UTF-8 (e.g. \"1252\"). Ask the user before generating it.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "path": { "type": "string", "description": "Absolute path to the source file to copy." },
                              "characterSet": { "type": "string", "description": "Optional source encoding / code page (e.g. \"1252\"). Omit for UTF-8." },
                              "newFileName": { "type": "string", "description": "Optional output file name (no path); defaults to '<name>_id.csv'." }
                            },
                            "required": ["path"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "plan_import_order",
        Description = "Given the import actions you intend to set up, returns the correct dependency order (e.g. categories before products) " +
                      "and splits chart-of-accounts into a two-pass sequence around VAT types when both are present. Also returns the " +
                      "cross-file references to validate. Use this for a folder/multi-file import before configuring steps.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "actions": { "type": "array", "items": { "type": "string" }, "description": "The action Names you plan to import (from list_import_actions)." }
                            },
                            "required": ["actions"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "list_journals",
        Description =
          "List the existing journals (kladder) you can post a draft-entry import into, for the CURRENT organizational unit / meta level. Use it for the draft-entry " +
          "imports ('Stock draft entries' and 'Financial draft entries') to SUGGEST a journal and confirm with the user, then set the chosen one as the 'DraftIdentifier' parameter in " +
          "propose_step. Each journal's parameterValue is the EXACT value to put in DraftIdentifier (the stock journal's display name, or the financial journal's identifier); " +
          "displayName is for showing the user. For STOCK journals each entry also has a kind (e.g. 'Settlement', 'Delivery', 'StockAdjustment') — a stock COUNT / status list (statusoptælling) must go into a " +
          "'Settlement' journal. If lookupFailed is true, Sapera could not be queried — ask the user for the journal name.",
        InputSchemaJson =
          """
          {
            "type": "object",
            "properties": {
              "actionName": { "type": "string", "description": "The draft-entry import action, e.g. 'Stock draft entries' or 'Financial draft entries'. Optional — defaults to the active step's action." }
            }
          }
          """
      },
      new ChatToolDefinition
      {
        Name = "list_account_groups",
        Description =
          "List the account groups (the BI reporting-line taxonomy) for the current OU / meta level: each group's SystemName (the stable key to put in the mapping file's GroupSystemName column), its Danish " +
          "DisplayName (classify against this), and whether it is a seeded system group. Use it for the 'Account group mapping' import to map a customer's chart of accounts onto the REAL group SystemNames " +
          "instead of guessing. If lookupFailed is true, Sapera could not be queried — QUOTE the returned error to the user (it is also written to the log) and ask them to check they are logged in to the right organisation.",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "get_chart_of_accounts",
        Description =
          "List the chart of accounts (kontoplanen) for the current OU / meta level: each account's number, Danish name and kind (BalanceSheet / ProfitAndLoss are postable; Heading / SumFrom / SumInterval carry no " +
          "postings and cannot be mapped into a group). Use it to see the REAL accounts instead of guessing — e.g. to find the balance-sheet stock accounts (Varelager/Lager) and map them into the 'Inventory' account group " +
          "so get_booked_stock_value can sum bogført lagerværdi. Set includeGroupMemberships=true to also get each account's current group SystemNames (e.g. to confirm the Inventory group is empty and which accounts are " +
          "still unmapped). Set nameContains to filter by name (case-insensitive), e.g. 'lager'. If lookupFailed is true, Sapera could not be queried — QUOTE the returned error to the user (it is also written to the log) and ask them to check they are logged in to the right organisation.",
        InputSchemaJson = """
          {
            "type": "object",
            "properties": {
              "includeGroupMemberships": { "type": "boolean", "description": "Also return, per account, the SystemNames of the account groups it currently belongs to. Slower (one call per group). Use it when setting up / repairing account-group membership." },
              "nameContains": { "type": "string", "description": "Only return accounts whose name contains this text (case-insensitive), e.g. 'lager' to find the stock accounts." }
            }
          }
          """
      },
      new ChatToolDefinition
      {
        Name = "validate_account_groups",
        Description =
          "Validate the account-group mapping (the seeded BI reporting-line taxonomy the Power BI KPIs key on) against the REAL ledger balances. The groups are the source of truth — this checks that the accounts " +
          "have been placed so the accounting identities hold: (1) 'Bogføringen balancerer' Σ of all posting accounts = 0 (a ledger sanity check — if this is not 0 the balances are off, not the mapping); (2) 'Balancen går i nul' " +
          "Total assets + total equity&liabilities + result (Σ P&L) = 0, i.e. the seeded system groups combine to zero; (3) 'Fuld dækning' no posting account is left outside every group. Returns each group's summed balance and " +
          "category, the asset/equity+liability/P&L subtotals, an identities list (each with computed vs expected 0 and ok), the unmapped posting accounts with balances (the kr missing from the KPIs), and any accounts in more " +
          "than one group (double-counted). Use it after mapping accounts into groups and re-run until every identity is ok. Signs are ledger-native (debit positive, credit negative), so assets are normally positive and revenue/equity/liabilities negative. Reads balances per account, so it may take a moment.",
        InputSchemaJson = "{ \"type\": \"object\", \"properties\": {} }"
      },
      new ChatToolDefinition
      {
        Name = "get_default_actor_accounts",
        Description =
          "Read the current OU's financial-setup defaults: the standard customer account (debtor control account / samlekonto) and standard supplier account (creditor control account). " +
          "Use it for an opening-balances import to SUGGEST these accounts and ASK the user whether to use them, instead of asking them to type account numbers. If lookupFailed is true, or a value is missing, ask the user.",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "validate_references",
        Description =
          "Checks that a file's reference values all resolve — they exist either in the reference file (if one is being imported) OR already in Sapera (looked up via referenceAction). Returns the genuinely-missing values, most rows first, with how many rows of the file hold them (missingRows, missingSampleRows). The result's saperaChecked tells you whether Sapera could be verified for that type; if false, ask the user whether the missing values already exist in Sapera. Pass SOURCE column names as they appear in the files.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "dependentFile": { "type": "string", "description": "File whose column references something else (e.g. the product file, or subscription lines)." },
                              "dependentColumn": { "type": "string", "description": "Source column in the dependent file holding the reference." },
                              "referenceAction": { "type": "string", "description": "The import action of the referenced entity (from list_import_actions, e.g. 'Product categories', 'Products', 'Chart of accounts') — used to look the values up in Sapera." },
                              "referenceFile": { "type": "string", "description": "Optional: the file that defines the referenced entities, when one is being imported in this run." },
                              "referenceColumn": { "type": "string", "description": "Optional: the identifier column in the reference file." }
                            },
                            "required": ["dependentFile", "dependentColumn", "referenceAction"]
                          }
                          """
      },
        new ChatToolDefinition
      {
        Name = "propose_step",
        Description = "Build a candidate import step (action, file settings and column mappings) in memory. " +
                      "Does not persist or import anything. Call dry_run afterwards to validate it.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "actionName": { "type": "string" },
                              "filePath": { "type": "string" },
                              "fileType": { "type": "string", "enum": ["Csv", "Excel"], "description": "Optional; derived from the file extension when omitted." },
                              "delimiter": { "type": "string", "description": "CSV delimiter, e.g. ';' or ','." },
                              "firstRowIsHeader": { "type": "boolean" },
                              "mappings": {
                                "type": "array",
                                "items": {
                                  "type": "object",
                                  "properties": {
                                    "destinationColumn": { "type": "string" },
                                    "sourceColumn": { "type": "string" },
                                    "allowUpdate": { "type": "boolean" },
                                    "prefix": { "type": "string" },
                                    "postfix": { "type": "string" },
                                    "valueIfNull": { "type": "string" },
                                    "skipIfEmptyOrNull": { "type": "boolean" },
                                    "cSharpExpression": { "type": "string", "description": "Optional C# transform; the BODY of ResolveExpression(<type> value) — must `return` a value of the column's type. The ONLY variable in scope is `value` (the current cell). There is NO `row`/DataRow — NEVER write row[...]. To read another source column use helpers GetStringOrNull(\"Col\")/GetDecimalOrNull(\"Col\")/GetIntOrNull(\"Col\")/GetDateTimeOrNull(\"Col\")/GetBooleanOrNull(\"Col\"). E.g. ex-VAT to incl-VAT: \"return value * 1.25M;\"." }
                                  },
                                  "required": ["destinationColumn"]
                                }
                              },
                              "parameters": {
                                "type": "object",
                                "additionalProperties": { "type": "string" },
                                "description": "Optional action parameters, e.g. { \"AllowCreate\": \"true\" }."
                              },
                              "characterSet": {
                                "type": "string",
                                "description": "Optional source text encoding / code page for CSV/TXT, e.g. \"1252\" (Windows-1252, typical Danish ANSI export) or \"65001\"/\"utf-8\". Omit for UTF-8. Set it when columns/values read as mojibake (\"Ã¦\"/\"Ã¸\"/\"Ã¥\") or \"?\"."
                              },
                              "stepLabel": {
                                "type": "string",
                                "description": "REQUIRED when the same file is imported in more than one step (the chart of accounts' two passes: \"pass1\" and \"pass2\"); give the same label to run_step. Without it a second proposal for the file REPLACES the first step."
                              }
                            },
                            "required": ["actionName", "filePath", "firstRowIsHeader", "mappings"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "save_definition",
        Description = "Save the configured step(s) as a SyncToolDefinition (.ssd) file in the working folder, so the whole setup can be re-run or dry-run headlessly later " +
                      "(ExecuteModel --ssdFile=... --dryRun). Credentials/secrets are NOT written. Give the file NAME only (no path); '.ssd' is appended if missing. Call it once the " +
                      "step(s) are proposed and the dry run is clean, or whenever the user asks to save the setup. When a definition is open, save under ITS name (the user's .ssd) — the " +
                      "definition then carries that name on, so never invent a new one unless the user asks for it; say the name you saved under. In SyncTool Web the folder in the result is the session's " +
                      "working copy: a definition opened from the server and saved under its own name is written back to that server file when your turn ends (a new name becomes a new server " +
                      "definition), so do not ask the user to press Gem after saving.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "fileName": { "type": "string", "description": "File name only, e.g. 'demo_account_group_mapping.ssd' (no path)." }
                            },
                            "required": ["fileName"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "document_setup",
        Description = "Write a documentation of ALL configured steps (action, file, encoding, parameters and field mappings, in import order) to the working folder " +
                      "as a Markdown file AND a self-contained HTML file. Use it when the user asks to document/summarise the setup. Returns both paths; tell the " +
                      "user the HTML opens in any browser (and can be printed to PDF from there).",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "run_step",
        Description = "Run the step set up for a file FOR REAL — this writes to Sapera and processes the whole file. Only call after the user has explicitly confirmed they want to run the import(s). Run steps in the dependency order from plan_import_order.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "filePath": { "type": "string", "description": "The source file whose step to run." },
                              "stepLabel": { "type": "string", "description": "The step's label when the file has more than one step (e.g. \"pass1\")." },
                              "acceptMissingReferences": { "type": "boolean", "description": "true only when the user (or the decisions file) decided what happens to rows whose customer/product Sapera doesn't have. Without it the run stops when more than 5 % of the rows would go to the fallback product or without a customer — or, for postings, be left out for a missing account or posted without their contra account or customer/supplier." }
                            },
                            "required": ["filePath"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "conversion_status",
        Description = "What has been imported from a source-database extract folder into the tenant " +
                      "SyncTool is logged into: per file of the manifest whether it is for an import at all " +
                      "('no import' = reference/control file, never 'missing'), the steps set up for it, and " +
                      "its last real run (when, which unit, ok or errors, row counts) — plus the runbook. " +
                      "Runs from before the run log existed show as 'probably imported' from the import's " +
                      "last process file. ALWAYS use this to say what is done and what is left — never from memory of the conversation.",
        InputSchemaJson = "{ \"type\": \"object\", \"properties\": { \"folder\": { \"type\": \"string\", \"description\": \"The extract folder; default the one read last.\" } } }"
      },
      new ChatToolDefinition
      {
        Name = "verify_import",
        Description = "After a REAL run: proves what the step brought. Reads the file as the import reads it " +
                      "(its mappings and expressions) and sums its rows and amount columns, reads what Sapera has " +
                      "for the same rows (by the import's key), and compares both with the plan's control total " +
                      "for the file (a check with file/column in the extract plan: the customer's figure, else the " +
                      "source database's). Returns per measure file / Sapera / expected / matches, and verified = " +
                      "everything that could be compared matches. Some imports have no Sapera reader yet — then only " +
                      "file vs. plan is compared and the result says so.",
        InputSchemaJson = """
                          { "type": "object", "properties": { "filePath": { "type": "string" }, "stepLabel": { "type": "string" } }, "required": ["filePath"] }
                          """
      },
      new ChatToolDefinition
      {
        Name = "create_financial_draft",
        Description = "Create a financial draft (finanskladde) for a conversion's postings in the logged-in unit, " +
                      "with the number series and draft type of an ordinary draft the unit has. Nothing in it is " +
                      "booked by itself. The user confirms in a dialog before it is created; if they say no, it is not. " +
                      "Use it when a step's DraftIdentifier names a draft Sapera doesn't have, instead of asking the " +
                      "user to create it.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "identifier": { "type": "string", "description": "Letters, digits, '.' and '_' only (other characters become '_'); the result says the identifier, which the steps' DraftIdentifier must then be." },
                              "displayName": { "type": "string" }
                            },
                            "required": ["identifier"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "create_financial_year",
        Description = "Create a financial year with monthly periods (e.g. the year the postings' history starts in). Refuses when " +
                      "Sapera has periods in that range. The user confirms in a dialog first.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "start": { "type": "string", "description": "yyyy-MM-dd, the first day." },
                              "end": { "type": "string", "description": "yyyy-MM-dd, the last day." }
                            },
                            "required": ["start", "end"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "finance_check",
        Description = "The finance check of the unit the conversion goes into (read-only): chart of accounts, financial setup and its account " +
                      "references, categories, payment options, VAT types, error accounts — and whether Sapera's financial years start where the customer's do (the plan's " +
                      "fiscal year start). Part of every conversion: before the postings and before the final report (the report includes it by itself).",
        InputSchemaJson = "{ \"type\": \"object\", \"properties\": { \"folder\": { \"type\": \"string\", \"description\": \"The extract folder; default the one read last.\" } } }"
      },
      new ChatToolDefinition
      {
        Name = "set_financial_setup_accounts",
        Description = "Set accounts of the financial setup by role and account number, e.g. {\"DefaultCustomerAccount\": 82010, \"DefaultSupplierAccount\": 92310}. Roles are the " +
                      "setup's account fields (DefaultCustomerAccount, DefaultSupplierAccount, DefaultSalesAccount, DefaultSalesAccountWithoutVat (standard salgskonto uden moms), DefaultUsedSalesAccount, " +
                      "DefaultCashFinancialAccount, RoundingFinancialAccount, DefaultCostOfSalesAccount, DefaultSubtractionStockAccount, …); a wrong role is refused " +
                      "with the full list. Each org unit has its own financial setup: by default the logged-in unit's is set, with allUnits = true every unit's except Root (the number looked " +
                      "up in each unit's chart; a unit without the account is named, not changed). Root books nothing and keeps its own setup, so includeRoot = true only when the plan says " +
                      "Root too. A setting that must be in every unit (the error accounts, the default accounts) is set with allUnits = true, never only in the unit logged into. An account that " +
                      "doesn't exist in the chart or is itself an error account (999999 Fejlkonto) is refused — except for the two roles that name the error accounts, ErrorBalanceAccount " +
                      "(Fejlkonto balance, e.g. 999998) and ErrorProfitAndLossAccount (Fejlkonto resultat, e.g. 999999): Sapera's own validation goes by them, and the finance check flags a " +
                      "setup without them. With dryRun = true it only returns old → new and writes nothing (show it, then call again without dryRun after the user's yes); otherwise the user confirms in a " +
                      "dialog showing each old and new account.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "accounts": { "type": "object", "additionalProperties": { "type": "integer" }, "description": "Role → account number." },
                              "dryRun": { "type": "boolean", "description": "true: preview old → new only, nothing written." },
                              "allUnits": { "type": "boolean", "description": "true: set it in every org unit's financial setup except Root, not only the logged-in unit's." },
                              "includeRoot": { "type": "boolean", "description": "With allUnits: Root's setup too (default false)." }
                            },
                            "required": ["accounts"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "delete_financial_accounts",
        Description =
          "Delete posting accounts that are not in use, by number — e.g. empty accounts a test conversion created that the plan no longer wants. The user confirms in a dialog listing them; Sapera refuses an account in use " +
          "(entries, a setup or category pointing at it) and the result names those. Never to make room for other numbers.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "accounts": { "type": "array", "items": { "type": "integer" }, "description": "Account numbers." }
                            },
                            "required": ["accounts"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "delete_creditor_categories",
        Description = "Delete supplier categories (kreditorkategorier) by system name or name, in the unit logged into and the units below it — e.g. " +
                      "the tenant template's categories that the old system has no counterpart for. Sapera doesn't check whether a supplier uses a category: move " +
                      "those suppliers to another category first (the suppliers import's Category column). Use the names Sapera shows (e.g. 'Løbende måned " +
                      "30 dage'), never a guessed system name; a name not found returns the unit's categories, so call again with those. Call with dryRun " +
                      "first and show the list; without dryRun the user confirms in a dialog.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "categories": { "type": "array", "items": { "type": "string" }, "description": "System names or names." },
                              "dryRun": { "type": "boolean" }
                            },
                            "required": ["categories"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "delete_debtor_categories",
        Description = "Delete customer categories (debitorkategorier) by system name or name, in the unit logged into and the units below it — e.g. " +
                      "categories from the old system that no customer uses. Sapera doesn't check whether a customer uses a category: move " +
                      "those customers to another category first (the customers import's Category column). Call with dryRun " +
                      "first and show the list; without dryRun the user confirms in a dialog.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "categories": { "type": "array", "items": { "type": "string" }, "description": "System names or names." },
                              "dryRun": { "type": "boolean" }
                            },
                            "required": ["categories"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "delete_financial_year",
        Description = "Delete a financial year that has no entries (e.g. a calendar year the tenant came with, when the customer's year runs from " +
                      "another day). The user confirms in a dialog; Sapera refuses a year with entries. Then create the customer's years with " +
                      "create_financial_year.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "start": { "type": "string", "description": "yyyy-MM-dd" },
                              "end": { "type": "string", "description": "yyyy-MM-dd" }
                            },
                            "required": ["start", "end"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "book_financial_draft",
        Description = "Book the vouchers of a financial draft whose entries are dated from–to, oldest first, 200 vouchers " +
                      "a Sapera call — a conversion's draft of many lines is booked a period at a time, never in one go. A voucher is booked whole: one with " +
                      "entries across the period's end is booked with the first period it has entries in, when all its entries balance. The user confirms in a dialog " +
                      "(number of vouchers and lines); booked entries can't be deleted, only reversed. Vouchers that don't balance in the period stay in the draft and are named, as are " +
                      "vouchers Sapera refuses (with the reason and account); it stops after 50 refused. Book a test month first and verify it before the rest; " +
                      "only after the draft's import has finished. For the rest, ask once: pass approveThrough (the last day to book, e.g. the cutoff) on the first call after " +
                      "the test month — the user approves booking period by period through that day, and the later calls up to it run without a dialog (until SyncTool restarts). " +
                      "Still reconcile after each period and stop at a difference.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "draftIdentifier": { "type": "string", "description": "The draft's identifier, as the steps' DraftIdentifier." },
                              "from": { "type": "string", "description": "yyyy-MM-dd" },
                              "to": { "type": "string", "description": "yyyy-MM-dd" },
                              "approveThrough": { "type": "string", "description": "yyyy-MM-dd: ask the user once to book period by period through this day; later calls up to it need no dialog." }
                            },
                            "required": ["draftIdentifier", "from", "to"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "move_financial_draft_entries",
        Description =
          "Move the unbooked lines of one voucher in a financial draft into another voucher of the same draft, for two vouchers that only balance together (the source system " +
          "split one transaction over two numbers), which book_financial_draft leaves in the draft. Use Sapera's voucher numbers (the AppendixNo book_financial_draft " +
          "names), not the source's. The lines keep their dates, accounts, amounts and source voucher number. The user confirms in a dialog that lists the lines and says whether the " +
          "voucher balances afterwards; noted for the conversion report. For a few lines only: put the lasting fix in the plan (the step gives both lines one voucher number) so " +
          "the next run doesn't need it.",
        InputSchemaJson =
          """
          {
            "type": "object",
            "properties": {
              "draftIdentifier": { "type": "string", "description": "The draft's identifier, as the steps' DraftIdentifier." },
              "fromAppendixNo": { "type": "integer", "description": "Sapera voucher whose unbooked lines move." },
              "toAppendixNo": { "type": "integer", "description": "Sapera voucher in the same draft that receives them." },
              "reason": { "type": "string", "description": "Danish, for the dialog and the report." }
            },
            "required": ["draftIdentifier", "fromAppendixNo", "toAppendixNo", "reason"]
          }
          """
      },
      new ChatToolDefinition
      {
        Name = "get_financial_years",
        Description =
          "List the financial years: start, end, kind (Current is the one Sapera counts as the current year — reports limited to the current year and finance_check go by it; Historical, Future) and " +
          "how many of each year's periods are closed for booking. Read-only.",
        InputSchemaJson = "{ \"type\": \"object\", \"properties\": {} }"
      },
      new ChatToolDefinition
      {
        Name = "set_current_financial_year",
        Description = "Make a financial year the current one — in a conversion the year the cutoff is in. The user confirms in a dialog.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "start": { "type": "string", "description": "yyyy-MM-dd, the year's first day." }
                            },
                            "required": ["start"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "set_accounts_actor_required",
        Description =
          "Set (or clear) 'customer/supplier required' on accounts by number — the debtor/creditor collective accounts once the open items are in, so no entry lands on them without an actor. " +
          "Check first that the draft's unbooked entries on them all have an actor. The user confirms in a dialog.",
        InputSchemaJson =
          """
          {
            "type": "object",
            "properties": {
              "accounts": { "type": "array", "items": { "type": "integer" }, "description": "Account numbers." },
              "required": { "type": "boolean" }
            },
            "required": ["accounts", "required"]
          }
          """
      },
      new ChatToolDefinition
      {
        Name = "settle_vat",
        Description = "Sapera's 'Settle VAT' (Kontoplan) for the converted history, once the conversion's financial draft is booked: marks every financial " +
                      "entry up to each period's end as VAT settled, so the VAT report only shows the time after the conversion. Reports nothing to the tax " +
                      "authority. Give the periods the runbook names (e.g. [\"2024\", \"2025-Q1\", \"2025-Q2\", \"2025-Q3\", \"2025-Q4\", \"2026-Q1\", \"2026-Q2\", " +
                      "\"2026-08\"]): one period for the whole history fails silently on a big tenant, so it settles them one by one, oldest first, and checks after " +
                      "each that nothing up to its end is left unsettled. Refused when entries after the first period are settled already (it would clear them). The " +
                      "user confirms in a dialog.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "periods": { "type": "array", "items": { "type": "string" }, "description": "\"2024\" (year), \"2025-Q1\"..\"Q4\", \"2026-H1\"/\"H2\" or \"2026-08\" (month)." },
                              "reason": { "type": "string", "description": "One sentence for the dialog, e.g. the runbook item." }
                            },
                            "required": ["periods", "reason"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "book_stock_draft",
        Description = "Book a stock draft (e.g. the conversion's stock status 'Status') and wait until Sapera has booked it (up to 2 hours; asked again it books " +
                      "what is left). The dialog shows lines, value, stock dates and whether the booking makes financial entries (and in which financial draft) — the user confirms. When the " +
                      "postings carry the stock accounts already, the stock booking must make no financial entries: stop and say so if the draft would. Afterwards reconcile " +
                      "the booked stock value with reconcile_with_reports.",
        InputSchemaJson = "{\r\n  \"type\": \"object\",\r\n  \"properties\": {\r\n    \"draftName\": { \"type\": \"string\", \"description\": \"The stock draft's name, as the steps' DraftIdentifier.\" }\r\n  },\r\n  \"required\": [\"draftName\"]\r\n}"
      },
      new ChatToolDefinition
      {
        Name = "list_stock_draft_entries",
        Description = "The unbooked lines of a stock draft (e.g. 'Konvertering lageralder'): line id, product, the machine's serial number and barcode, count, cost price, stock date, created, and the problem " +
                      "booking would run into — a machine's serial number on two lines (a rerun after a stopped run), or a serial number another machine of the product has while the machine meant " +
                      "got a '_1'/'_2' suffix (booking would put the other machine on stock). Filter by product, part of a serial number, or problemsOnly = true. Check it before booking a draft machines " +
                      "were imported into. Read-only.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "draftName": { "type": "string" },
                              "product": { "type": "string", "description": "The product's identifier." },
                              "serialNumber": { "type": "string", "description": "Part of the machine's serial number." },
                              "problemsOnly": { "type": "boolean" }
                            },
                            "required": ["draftName"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "remove_stock_draft_entries",
        Description = "Remove unbooked lines from a stock draft, either by line id (list_stock_draft_entries), e.g. a machine's second line after a stopped import was run again (keep the line made under the current decisions), or " +
                      "every unbooked line with an id in fromId..toId, e.g. all lines of one import step before it is run again with a corrected file (check the range's first and last line " +
                      "first so other steps' lines stay). One dialog for the whole removal, with the count, value and products; the removal is noted for the conversion report.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "draftName": { "type": "string" },
                              "entryIds": { "type": "array", "items": { "type": "integer" } },
                              "fromId": { "type": "integer", "description": "With toId: remove every unbooked line with an id from fromId to toId, both included. Leave out entryIds." },
                              "toId": { "type": "integer" },
                              "reason": { "type": "string", "description": "Danish, for the dialog and the report." }
                            },
                            "required": ["draftName", "reason"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "set_stock_draft_entry_serial",
        Description = "Change the machine serial number on an unbooked stock draft line to the serial number the machine has in Sapera (e.g. '69243-2023_1' after the " +
                      "suffix rule), so booking puts that machine on stock and not another machine of the product with the plain serial number. The user confirms in a " +
                      "dialog; noted for the conversion report.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "draftName": { "type": "string" },
                              "entryId": { "type": "integer" },
                              "serialNumber": { "type": "string" },
                              "reason": { "type": "string", "description": "Danish, for the dialog and the report." }
                            },
                            "required": ["draftName", "entryId", "serialNumber", "reason"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "set_serial_number_uniqueness",
        Description = "Read, or propose to change, the tenant setting 'Er produktinstansens serienummer globalt unikt' (serial numbers unique across all products, or per product). With it on, a stock line for a machine whose " +
                      "serial number another product has is refused ('There is ProductInstance with SerialNumber = … of different Product'). Without globallyUnique it only reads the setting. A change is the customer's decision for the whole tenant: propose it only when many machines share serial numbers across " +
                      "products, with the count in 'reason' — the user confirms in a dialog. When only a few do, keep the setting and give the sold machine a suffix with rename_product_instance_serial instead.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "globallyUnique": { "type": "boolean", "description": "The value to set; leave out to only read it." },
                              "reason": { "type": "string", "description": "Why, with the data (e.g. how many serial numbers the old system has on several products) — shown in the dialog." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "set_force_default_stock_location",
        Description = "Read, or change, the tenant setting 'Tving brug af standardlokation' (inventory.stock.reset.location.during.booking, on the root unit). On: every stock booking lands on the unit's default location and the product's location " +
                      "is information only — right when the old system keeps stock per location (warehouse) without bins, so the converted stock status goes on the default location. Off: a line is booked on its own location, and a new line takes the product's " +
                      "own location (a shelf), so a count there sees 0 when the stock lies on the default location. Without 'force' it only reads the setting. The user confirms a change in a dialog; give the reason with the data.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "force": { "type": "boolean", "description": "The value to set; leave out to only read it." },
                              "reason": { "type": "string", "description": "Why, with the data — shown in the dialog." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "rename_product_instance_serial",
        Description = "Change one machine's (product instance's) serial number, found by its identifier — e.g. a sold machine whose serial number the old system has on another product too, when " +
                      "serial numbers stay globally unique: give it a suffix such as '74792-2025 (F/2250)'. The user confirms in a dialog. Note each one as a deviation for the report, and put the rule " +
                      "in the plan so a later run does the same.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "identifier": { "type": "string", "description": "The machine's identifier in Sapera." },
                              "serialNumber": { "type": "string", "description": "The new serial number." },
                              "reason": { "type": "string", "description": "Why — shown in the dialog." }
                            },
                            "required": ["identifier", "serialNumber", "reason"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "note_deviation",
        Description = "Write a deviation you have explained with data into the customer's decisions file (Beslutninger*.md beside the plan), dated, under '## Afvigelser fra kørslerne' " +
                      "— so the conversion report has it and a later run knows it. One short Danish sentence with the figures, e.g. 'Linjebeløbet er 90,16 kr. under BC: priserne " +
                      "afrundes til 2 decimaler i Sapera.' Something still open gets '[ÅBENT prio X]' after a sentence, followed by the question: prio A = the customer must decide it before the " +
                      "final conversion, B = should be clarified, C = can wait, QUALARA = QUALARA' own work. The note gets a number (#12) in the file, returned in the line; the customer and the report use that " +
                      "number. To close an open point, write 'lukker #12' in the new note, with how it ended — never edit or repeat the old one. The report lists an open point with the text after its " +
                      "marker, from the newest note naming it: put the marker before what is open and write that so it reads on its own (what is open and the question, at most two sentences, no run log). When " +
                      "a point's state changes but it stays open, write a new note '[ÅBENT #12 prio X] <how it stands now and the question>' — the report then shows that.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "folder": { "type": "string", "description": "The extract folder; default the one read last." },
                              "file": { "type": "string", "description": "The file it is about, e.g. 350_salgshistorik.csv." },
                              "text": { "type": "string" }
                            },
                            "required": ["file", "text"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "reconcile_with_reports",
        Description = "Print Sapera's own reconciliation reports per the cutoff date, as the customer and the auditor will check the conversion: the trial balance (Saldobalance, the fiscal " +
                      "year from 'from' to the cutoff), the debtor balance (Debitorsaldo), the creditor balance (Kreditorsaldo) and — booked only — the stock value per stock account (Lagerværdi). includeDraft = true takes the " +
                      "unbooked draft entries with them (Medtag kladdeposteringer): the check before booking; false: the booked figures, the final check after booking. Each report is saved as " +
                      "Excel and PDF in the extract folder's 'Afstemning' folder; the result has its rows as text. Compare its totals with the old system's reports for the same date (the " +
                      "customer's reconciliation PDFs — read them with read_documents) and record each figure with record_reconciliation. Also the setup print (Opsætning, booked only): saved for " +
                      "the conversion report, its rows not returned. While booking period by period, check each period with only ['Saldobalance'] (and the debtor/creditor balance at a quarter's end); all " +
                      "reports for the final check.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "folder": { "type": "string", "description": "The extract folder; default the one read last." },
                              "from": { "type": "string", "description": "yyyy-MM-dd: the start of the fiscal year the trial balance covers." },
                              "cutoff": { "type": "string", "description": "yyyy-MM-dd: the date the balances are per (the extract's cutoff)." },
                              "includeDraft": { "type": "boolean", "description": "true before booking (with the draft entries), false after." },
                              "only": { "type": "array", "items": { "type": "string" }, "description": "Only these reports, by name: Saldobalance, Debitorsaldo, Kreditorsaldo, Lagerværdi pr. lagerkonto, Opsætning. Default all." }
                            },
                            "required": ["from", "cutoff", "includeDraft"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "record_reconciliation",
        Description = "Record one figure checked against a Sapera report, for the conversion report's control table: its name (e.g. 'Saldobalance 31-08-2026, i alt' or " +
                      "'Debitorer 31-08-2026'), the customer's figure (from the old system's report), Sapera's (read from the report reconcile_with_reports printed — the " +
                      "figure as it stands there), whether they agree, and a short Danish note explaining a difference from data. A figure with " +
                      "the same name replaces the earlier one, so record the final (booked) figures under their own names. When a figure makes others obsolete (an interim draft " +
                      "figure before booking, a plan control total that no longer applies), name them in replaces: they leave the control table, the plan's checks of the same " +
                      "name too, and the note says what it replaces. Never leave a superseded ✗ in the report.",
        InputSchemaJson =
          """
          {
            "type": "object",
            "properties": {
              "folder": { "type": "string", "description": "The extract folder; default the one read last." },
              "name": { "type": "string" },
              "customer": { "type": "number", "description": "The old system's figure." },
              "sapera": { "type": "number", "description": "Sapera's figure from the report." },
              "matches": { "type": "boolean" },
              "note": { "type": "string" },
              "report": { "type": "string", "description": "The report file it comes from, e.g. Saldobalance_20260831.pdf." },
              "explained": { "type": "boolean", "description": "true when the figures differ (matches false) and the note explains the difference from data: the report shows it yellow as 'Forklaret' instead of red." },
              "replaces": { "type": "array", "items": { "type": "string" }, "description": "Exact names of earlier figures or plan control totals this figure replaces." }
            },
            "required": ["name", "sapera"]
          }
          """
      },
      new ChatToolDefinition
      {
        Name = "create_conversion_report",
        Description = "The customer's conversion report as a PDF in the extract folder, opened for the user: the plan's control totals (customer's figure — old " +
                      "system — Sapera, ✓/✗), what was converted file by file (rows, last run, verified against Sapera — every imported file is verified now), the decisions file beside " +
                      "the plan (Beslutninger*.md) and the open points ([ÅBENT] lines and the brief's open questions), numbered as in the decisions file (#12, the same in every version) and sorted by " +
                      "their priority; points closed with 'lukker #N' are left out, and so are notes whose open points were all closed later. The tool collects " +
                      "every figure itself. You give only a short summary (3-6 lines, Danish, for the customer) and, per difference or file not verified, a section with what " +
                      "it is and why — from data you looked at, never a guess. Returns the figures and how many files are not verified: say those to the user.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "folder": { "type": "string", "description": "The extract folder; default the one read last." },
                              "title": { "type": "string", "description": "Default 'Konverteringsrapport'." },
                              "decisionsFile": { "type": "string", "description": "Default: the Beslutninger*.md beside the plan." },
                              "summary": { "type": "array", "items": { "type": "string" } },
                              "sections": { "type": "array", "items": { "type": "object", "properties": { "heading": { "type": "string" }, "body": { "type": "string" } } } }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "tidy_steps",
        Description = "Put the definition's steps in the order a whole conversion runs them (dependency order: accounts pass 1, VAT types, accounts pass 2, " +
                      "payment terms, categories, customers/suppliers, products, machines, stock, …; same import by file name) and remove empty steps and the unlabelled step of a file that " +
                      "has labelled ones (pass1/pass2). In memory — call save_definition afterwards. Use it before saving a definition meant to be run again from the start (a test or final " +
                      "conversion). Returns the new order and what was removed.",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "remove_steps",
        Description = "Remove the definition's steps for the files named (file names or paths) - e.g. the step of a file that a renamed copy replaced, so a run from " +
                      "the start doesn't do the work twice or in the wrong order. Every step of the file goes (all passes). In memory - call save_definition afterwards. " +
                      "Returns the steps left and what was removed.",
        InputSchemaJson =
          """
          {
            "type": "object",
            "properties": {
              "files": { "type": "array", "items": { "type": "string" }, "description": "File names or paths whose steps go." }
            },
            "required": ["files"]
          }
          """
      },
      new ChatToolDefinition
      {
        Name = "set_step_mappings",
        Description = "Change single columns' mappings on an existing step of the definition (e.g. the weight expression of the products step) and keep all its other mappings and settings. " +
                      "Use it instead of propose_step, which replaces the step's whole mapping. Each mapping given is that column's whole mapping (source, expression, allowUpdate, …); a column given without source, expression or valueIfNull is unmapped. " +
                      "Expressions are compile-checked and nothing changes when one fails. Returns each column before → after. In memory - call save_definition afterwards, then dry_run the step.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "file": { "type": "string", "description": "The step's file name or path, e.g. '200_varer.csv'." },
                              "stepLabel": { "type": "string", "description": "The step's label when the file has more than one step (pass1/pass2)." },
                              "mappings": {
                                "type": "array",
                                "items": {
                                  "type": "object",
                                  "properties": {
                                    "destinationColumn": { "type": "string" },
                                    "sourceColumn": { "type": "string" },
                                    "allowUpdate": { "type": "boolean" },
                                    "prefix": { "type": "string" },
                                    "postfix": { "type": "string" },
                                    "valueIfNull": { "type": "string" },
                                    "skipIfEmptyOrNull": { "type": "boolean" },
                                    "cSharpExpression": { "type": "string", "description": "As in propose_step: the BODY of ResolveExpression(<type> value), `value` is the only variable, other columns via GetStringOrNull(\"Col\")/GetDecimalOrNull(\"Col\")/…" }
                                  },
                                  "required": ["destinationColumn"]
                                }
                              }
                            },
                            "required": ["file", "mappings"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "copy_category_accounts",
        Description = "Product categories keep their accounts PER ORG UNIT and do NOT inherit: the 'Product categories' import only sets them for the unit " +
                      "SyncTool is logged into. This copies EVERY category's per-unit settings from one unit (default: the logged-in one) to the units named — or " +
                      "'all' for every other unit: the accounts (sales, cost of sales, discount, stock, used, …) AND the flags automatic booking of cost of sales " +
                      "(AutoBookStock) and automatic cost price update, and the default sales price type. So it is also how AutoBookStock set in one unit reaches the others — check first that the source unit's accounts are " +
                      "the ones wanted everywhere, since the destination's are overwritten. WRITES to the tenant: only after " +
                      "the categories are imported in the source unit, and only after the user has confirmed which units. The result names the units copied " +
                      "to, failures, unknown names and all available units.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "sourceUnit": { "type": "string", "description": "Org unit to copy from (display name); default the logged-in unit." },
                              "destinationUnits": { "type": "array", "items": { "type": "string" }, "description": "Org units to copy to (display names), or [\"all\"]." }
                            },
                            "required": ["destinationUnits"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "list_sapera_only",
        Description = "After the imports: list what the tenant has that the source files did NOT bring — per import (payment terms, VAT types, debtor/" +
                      "creditor categories, product categories, …) the identifiers Sapera reported as 'Couldn't resolve destination identifier … in source list', minus " +
                      "what another run of the same import did create. Reads the comparison files of every run against this tenant (or of one run's folder if " +
                      "given — an interrupted run then shows the rows it never reached) and writes the list as a CSV for the operator. READ-ONLY: it deletes " +
                      "nothing, and you never delete either — present the list (they are often a tenant template's sample data) and let the operator decide " +
                      "what to remove and how. Mention that whether an item is in use (a VAT type on an account, a payment term on a customer) is not checked.",
        InputSchemaJson = """{ "type": "object", "properties": { "folder": { "type": "string", "description": "A run's comparison folder (…\\Compare\\ddMMyy_HHmmss); optional." } } }"""
      },
      new ChatToolDefinition
      {
        Name = "check_comparison",
        Description = "After a real run, read and summarise the comparison/process file it wrote (use RunResult.comparisonFile): the per-status counts (New/Persisted/Unchanged/Ignored/Error) and any error/warning rows. Use it to verify the run looks correct.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "filePath": { "type": "string", "description": "The comparison file path from the run result (comparisonFile)." }
                            },
                            "required": ["filePath"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "dry_run",
        Description = "Run the currently proposed step in test mode (no writes) and report errors and unresolved references such as a product category that cannot be derived. By default it validates only a sample of the first rows (fast, for iterating) — use the default while setting up. Pass full=true to validate the ENTIRE file, but ONLY after asking the user and getting a yes (or when they explicitly request it): it streams the whole file and does a Sapera lookup per chunk, so it can take a while on large files.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "full": { "type": "boolean", "description": "Validate the whole file instead of a sample. Use when the mapping looks complete or the user asks for a full check." },
                              "filePath": { "type": "string", "description": "The file whose step to check (as given to propose_step). ALWAYS give it when several steps exist: without it the ACTIVE step is checked — after run_step that is the step just run. The result names the step, file and rows it checked; say them." },
                              "stepLabel": { "type": "string", "description": "The step's label when one file has several steps (e.g. 'pass2')." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "get_survey_environment",
        Description = "Read the current Oplysningsskema (survey) environment before proposing a setup: existingSurveyTypeSystemNames (types that already exist — reuse, don't recreate), existingFields (each dynamic field's SystemName + field type — reuse a field by SystemName across survey types), and validFieldTypes (the field type SystemNames you may use, e.g. \"Options\", \"String\", \"Boolean\", \"Decimal\", \"Int\", \"DateTime\", \"Memo\"). If lookupFailed is true, Sapera could not be queried — ask the user.",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "apply_survey_setup",
        Description = "Create dynamic fields, survey types (Oplysningsskematyper), their questions and layout from a declarative definition. ALWAYS call with dryRun=true first: it validates and returns the full plan (what would be created vs reused, warnings, errors) WITHOUT writing — show it to the user and get confirmation. Then call with dryRun=false to apply for real. Existing fields are reused by SystemName (never recreated). ADDITIVE for survey types: the first call for a type creates it; a later call with the SAME systemName ADDS its new questions and MERGES their layout into the existing type (already-set positions are kept, nothing is removed) — use this to build a large form in BATCHES of ~15-20 check points per call rather than one huge call. To redo a type from scratch, delete it in Sapera first. A field can back at most ONE question per survey type, so each check point needs its OWN field — you cannot share one answer field across questions; when many check points use the same answer set, give each its own Options field with the same options repeated. Do NOT put head fields (Enheds nr., Tekniker, Godkendt dato, …) here — those come from the customer/sales-order/serial-number data via the report, not as questions.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "dryRun": { "type": "boolean", "description": "true = validate and return the plan without writing (do this first); false = apply for real after the user confirms." },
                              "definition": {
                                "type": "object",
                                "description": "The survey setup to apply.",
                                "properties": {
                                  "fields": {
                                    "type": "array",
                                    "description": "The dynamic fields the survey questions use. Reuse an existing field by giving its exact SystemName (from get_survey_environment); a new SystemName creates a new field.",
                                    "items": {
                                      "type": "object",
                                      "properties": {
                                        "systemName": { "type": "string", "description": "Stable key for this ONE field, unique per check point (e.g. 'Teleskop_1_1_Svar'). Not shared between questions." },
                                        "displayName": { "type": "string", "description": "Danish label shown on the form (e.g. '1.1 Typeskilt truck')." },
                                        "fieldType": { "type": "string", "description": "A validFieldTypes value: 'Options' (a choice list), 'String', 'Boolean', 'Decimal', 'Int', 'DateTime', or 'Memo'." },
                                        "options": {
                                          "type": "array",
                                          "description": "Required for and only used by 'Options' fields — the choices (e.g. the 1..6 answer codes). A field can only be one question per survey type, so you CANNOT share one Options field across check points: give each check point its own Options field and repeat the same options on each.",
                                          "items": {
                                            "type": "object",
                                            "properties": {
                                              "systemName": { "type": "string" },
                                              "displayName": { "type": "string" }
                                            },
                                            "required": ["systemName", "displayName"]
                                          }
                                        }
                                      },
                                      "required": ["systemName", "displayName", "fieldType"]
                                    }
                                  },
                                  "surveyTypes": {
                                    "type": "array",
                                    "items": {
                                      "type": "object",
                                      "properties": {
                                        "systemName": { "type": "string", "description": "Stable key for the survey type (e.g. 'Teleskoplaesser')." },
                                        "displayName": { "type": "string", "description": "Danish name (e.g. 'Tjekliste for teleskoplæsser')." },
                                        "isPrintingSupported": { "type": "boolean", "description": "Whether the type can be printed (usually true)." },
                                        "questions": {
                                          "type": "array",
                                          "items": {
                                            "type": "object",
                                            "properties": {
                                              "fieldSystemName": { "type": "string", "description": "SystemName of a field in 'fields' or an existing field." },
                                              "isMandatory": { "type": "boolean" }
                                            },
                                            "required": ["fieldSystemName"]
                                          }
                                        },
                                        "layout": {
                                          "type": "array",
                                          "description": "Optional grid placement (24 columns, 0-based). Each item is either a positioned question or a section header band.",
                                          "items": {
                                            "type": "object",
                                            "properties": {
                                              "kind": { "type": "string", "enum": ["question", "header"], "description": "'question' positions a field; 'header' is a section band like '1. Skilte'." },
                                              "fieldSystemName": { "type": "string", "description": "For kind=question: which question to place (must be one of this type's questions)." },
                                              "text": { "type": "string", "description": "For kind=header: the section title text." },
                                              "column": { "type": "integer", "description": "0-based grid column (0..23)." },
                                              "row": { "type": "integer", "description": "0-based grid row. A header sits on the row above its section's fields." },
                                              "columnSpan": { "type": "integer", "description": "Width in grid columns (default 1)." },
                                              "rowSpan": { "type": "integer", "description": "Height in grid rows (default 1)." }
                                            },
                                            "required": ["kind", "column", "row"]
                                          }
                                        }
                                      },
                                      "required": ["systemName", "displayName", "questions"]
                                    }
                                  }
                                },
                                "required": ["fields", "surveyTypes"]
                              }
                            },
                            "required": ["dryRun", "definition"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "save_survey_package",
        Description = "Save everything applied this session (the union of all batches — fields + survey types + layout) to a JSON 'package' file, so the SAME setup can be replayed against another environment later. Call it once a form (or all forms) is fully applied and verified on shadow. Returns the absolute path written; tell the operator the path so they can find it and later run it on drift with apply_survey_package. If nothingToSave is true, nothing has been applied yet.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "fileName": { "type": "string", "description": "File name for the package, e.g. 'byggelift-og-truck.survey.json' (a .json extension is added if missing)." }
                            },
                            "required": ["fileName"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "apply_survey_package",
        Description = "Re-apply a previously saved survey package (from save_survey_package) against the CURRENT environment — this is how you replay on drift the exact setup verified on shadow: log into drift, then run the package. The whole definition comes from the file, so it is applied in ONE call (no batching needed) — it does not go through the model's token limit. dryRun=true previews; dryRun=false applies (same non-shadow confirmation as a real run). Idempotent: existing fields/types are reused/extended, not duplicated.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "path": { "type": "string", "description": "Absolute path to the saved package .json file (the path returned by save_survey_package, or one the operator picks/pastes)." },
                              "dryRun": { "type": "boolean", "description": "true = preview the plan without writing (do this first); false = apply for real after the user confirms." }
                            },
                            "required": ["path", "dryRun"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "find_unused_survey_fields",
        Description = "Analyse which Financial custom (survey) fields are UNUSED anywhere — not on any survey type/question, not on a sales-order type, and with no stored values — and are therefore safe to delete. Read-only (writes nothing). Returns the unused fields (SystemName, DisplayName, id) plus how many were checked/used. Pass systemNameContains to scope the check to one form's fields (e.g. a shared prefix) instead of probing every field (usage is checked one field at a time). Use this before delete_survey_fields to propose a clean-up list to the operator.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "systemNameContains": { "type": "string", "description": "Optional: only check fields whose SystemName contains this text (case-insensitive), e.g. a form prefix like 'BLT_'. Omit to check all custom fields (slower)." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "delete_survey_fields",
        Description = "Delete the given custom fields by SystemName. Only call after the operator has confirmed WHICH fields to delete (normally the ones from find_unused_survey_fields). Safe: the server refuses a field that is still in use (returned as \"InUse\") and never deletes system fields; each field's outcome is reported (\"Success\"/\"InUse\"/\"NotExists\"/\"NotFound\"/\"Error…\"). Writing to a non-shadow environment asks for confirmation once, like a real run.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "fieldSystemNames": { "type": "array", "items": { "type": "string" }, "description": "SystemNames of the fields to delete (e.g. from find_unused_survey_fields, after the operator confirms)." }
                            },
                            "required": ["fieldSystemNames"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "analyze_stock_value_file",
        Description = "Reconcile ACTUAL stock value against FIFO value from an uploaded stock-value report (a 'Lagerværdi' export: one row per product, columns like Produkt, Antal, Kostpris, Lagerværdi). The current export carries BOTH values per row — an actual-value column ('Lagerværdi') AND a FIFO column ('Lagerværdi (fifo)'). When you pass fifoColumn the WHOLE file is reconciled locally with NO Sapera calls (full coverage, every product); topN then just caps how many of the biggest discrepancies are returned to you (the CSV always holds the full ranked file). If the report is an OLDER export with ONLY the actual value, omit fifoColumn and it falls back to fetching FIFO from Sapera once per product for the top-N by value. Call read_source_file first to see the real column names. Writes a result CSV next to the input file and returns the biggest discrepancies (fileValue vs fifoValue, with diff and diff %). ALSO returns file-level totals (totalStockValue / totalFifoValue / totalDiff) and negativeStockValue — the summed Lagerværdi of rows with a NEGATIVE actual value (negative stock, which FIFO ignores). Use it to ATTRIBUTE the whole gap: negativeStockValue ≈ the TEMPORARY negative-stock part (self-resolving), and totalDiff − negativeStockValue is the 'andet' that actually needs action. It NEVER changes Sapera — analysis only. Use it to find which products have a stock-value-vs-FIFO problem; then investigate the causes with explain_stock_discrepancy and, if wanted, build a status-kladde correction file.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "filePath": { "type": "string", "description": "Absolute path to the uploaded stock-value report (.xlsx/.xls/.csv)." },
                              "identifierColumn": { "type": "string", "description": "The product-identifier (varenummer) column name, e.g. 'Produkt'." },
                              "valueColumn": { "type": "string", "description": "The actual stock-value column name, e.g. 'Lagerværdi'." },
                              "fifoColumn": { "type": "string", "description": "The FIFO stock-value column name, e.g. 'Lagerværdi (fifo)'. When present the whole file is reconciled locally with no Sapera calls. Omit ONLY for an older export that lacks a FIFO column (then FIFO is fetched from Sapera per product for the top-N)." },
                              "locationColumn": { "type": "string", "description": "The stock-location column name, e.g. 'Lagerlokation'. Stock value and FIFO are computed PER stock location, so the report has one row per product PER location. Pass this so each result row is labelled with its location (the same varenummer can legitimately appear on several rows, one per location) and reconciled per location. Include it whenever the file has such a column." },
                              "ouColumn": { "type": "string", "description": "The organizational-unit column name, e.g. 'Org. enhed'. Pass it so each result row is labelled with its OU as well." },
                              "antalColumn": { "type": "string", "description": "The current stock-count (SystemAntal / beholdning) column name, e.g. 'Antal' or 'Lagertal'. Pass it so each result row carries its SystemAntal (row.count) — this lets you build the status/review file for ALL material deviations directly from the analysis rows, without deep-diving each product." },
                              "topN": { "type": "integer", "description": "How many of the biggest discrepancies to return to you. Default 10; raise it to cover ALL material deviations (up to 1000) so the status file can clear them in one round. The result CSV always contains the full ranked file. In the legacy no-fifoColumn mode this also caps how many products are looked up in Sapera." },
                              "characterSet": { "type": "string", "description": "Optional source encoding for a CSV (e.g. '1252'); omit for Excel or UTF-8." }
                            },
                            "required": ["filePath", "identifierColumn", "valueColumn"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "list_off_fifo_buckets",
        Description = "Read-only. Enumerate the OFF-FIFO buckets from the uploaded flat report, keyed on the FULL 4-key (product identifier + variant + serial + location; components null where they do not apply). Off-FIFO rows carry NO FIFO value in the file, so FIFO values them at 0 and their WHOLE Lagerværdi lands in the Lagerværdi-vs-FIFO gap — yet their Diff is null, so they NEVER appear in the diff-ranked material list of analyze_stock_value_file. This tool is how you make that invisible part of the gap actionable. Two shapes, each with a recommendedHandling: NEGATIVE value = negative stock → 'Flyt' when the SAME product/variant/serial has positive stock on ANOTHER location in the same OU (location-move job, fase 1 — coveredElsewhere lists them) > 'Bogfør' when an open not-yet-stocked purchase document covers it (openIncoming = delivery/invoice/order, openIncomingReference gives the document number(s) to book — name them, e.g. 'bogfør faktura 091823') > 'Nulstil' (stuck → reset). POSITIVE value = stranded value on a location FIFO sees as empty → 'Afstem' (reconcile the location). Returns totals split into negativeStockValue (Σ Value<0, reconciles to analyze's negativeStockValue) and strandedPositiveValue (Σ Value>0) — the positive stranded part is USUALLY the ANDET figure, so ALWAYS call this before concluding what ANDET consists of: NEVER attribute a positive ANDET to 'rounding' when off-FIFO stranded value explains it. Also returns counts (crossLocationCoverable / coveredByOpenIncoming / toReset / toAfstem) and the material buckets (|Value| ≥ 3 kr). The ONLY Sapera reads are the per-product open-incoming lookups; it NEVER writes. Pass the same column names you gave analyze_stock_value_file, plus variantColumn and serialColumn when the report has them.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "filePath": { "type": "string", "description": "Absolute path to the uploaded stock-value report (.xlsx/.xls/.csv)." },
                              "identifierColumn": { "type": "string", "description": "The product-identifier (varenummer) column name, e.g. 'Produkt'." },
                              "valueColumn": { "type": "string", "description": "The actual stock-value column name, e.g. 'Lagerværdi'. Off-FIFO rows are the ones with no FIFO value; negative value = negative stock, positive value = stranded value." },
                              "fifoColumn": { "type": "string", "description": "REQUIRED — the FIFO stock-value column name, e.g. 'Lagerværdi (fifo)'. Off-FIFO buckets are exactly the rows whose FIFO cell is BLANK, so this column is what tells them apart; without it every row looks off-FIFO. Same column you pass to analyze_stock_value_file." },
                              "locationColumn": { "type": "string", "description": "The stock-location column name, e.g. 'Lagerlokation'. Part of the 4-key and needed to detect cross-location coverage." },
                              "ouColumn": { "type": "string", "description": "The organizational-unit column name, e.g. 'Org. enhed'. Cross-location coverage is only considered WITHIN the same OU (matching the move job)." },
                              "antalColumn": { "type": "string", "description": "The stock-count (SystemAntal / beholdning) column name, e.g. 'Antal'. Pass it so buckets carry their quantity and cross-location coverage is judged on quantity rather than value." },
                              "variantColumn": { "type": "string", "description": "The product-variant column name, if the report has one. Part of the 4-key so variant buckets never blend." },
                              "serialColumn": { "type": "string", "description": "The serial-number (Serienummer) column name, if the report has one. Part of the 4-key so serialised units never blend." },
                              "characterSet": { "type": "string", "description": "Optional source encoding for a CSV (e.g. '1252'); omit for Excel or UTF-8." }
                            },
                            "required": ["filePath", "identifierColumn", "valueColumn"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "find_fifo_divergence",
        Description = "Read-only, for ONE product on ONE location: find WHICH stock entries drove Lagerværdi and Fifo-lagerværdi apart. It walks the FIFO engine's per-entry running series " +
                      "(GetProductAvailabilityPage, in stockdate order) and reports the entries where the running gap (rå lagerværdi − løbende FIFO) moves materially — typically a negative draw the " +
                      "FIFO floors at 0, or an off-FIFO/re-valued entry — with the divergence date and each driver's stockEntryId, dato, antal, kostpris and how much it moved the gap (diffDelta). " +
                      "It ONLY runs for a specific product AND location. If you pass a product but NO resolvable location, it does NOT error: it returns needsLocation=true with the product's " +
                      "locations (name + current stockValue vs fifoValue vs diff); present those and ASK the operator WHICH location to drill into, then call again with that location. Caveat: the " +
                      "FIFO engine excludes obsolete Kind=3 (SettlementAdjustment) rows, so a purely Kind=3-driven difference is not attributed to an entry here.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "productIdentifier": { "type": "string", "description": "REQUIRED — the product's varenummer." },
                              "locationIdentifier": { "type": "string", "description": "The stock location (its display name, e.g. 'Butik' or '21000000'). Omit to get the list of the product's locations to choose from (needsLocation=true); provide it to actually drill into the divergence." }
                            },
                            "required": ["productIdentifier"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "explain_stock_discrepancy",
        Description = "For ONE product (by varenummer), gather the EVIDENCE for why its actual stock value differs from FIFO: its stock movements (date, kind, count, cost price, cost amount, supplier, description) plus computed signals — whether a statusoptælling is due (recommendStatusCount, an INTERNAL trigger: never explain its cause to the customer, only give the last-count date), receipts booked with cost price 0, how many distinct purchase cost prices there are (FIFO layers), negative stock, AND whether there are stock-adjustment requisitions in a FAILED state (failedAdjustmentRequisitionCount + a sample error — this means automatic cost adjustment is erroring out, a strong system-wide cause; it is not product-specific). Also returns blockedAdjustmentCount (cost-price adjustments blocked for this product because the stock entry is in a closed financial period) and autoAdjustmentEnabled (whether the 'Adjust stock cost prices' setting is on in every organizational unit where this product has stock movements — the setting is checked at each stock transaction's OrganizationalUnitId, since it can be overridden per OU; if it is off in some OU the signal names that OU). Read-only. ALSO returns perLocation: a breakdown per stock location (location, stockCount, stockValue, fifoStockValue, diff), ordered by |diff|. Stock value and FIFO are computed PER location, so this is where the discrepancy is localised — a location with stockCount ≈ 0 but stockValue ≠ 0 is where value is stranded (typically because a transfer/conversion booked its in- and out-leg at different cost prices, or a value-reset reconciliation). Read that breakdown to say EXACTLY which location the chain breaks in. ALSO returns costPriceAdjustments — the ACTUAL automatic cost-price adjustments (kostprisregulering) on the product's stock entries (costPriceBefore → costPriceAfter, date, stockEntryId). These are the REAL cause of the cost movements (the system rewriting cost toward FIFO, same as after a sale) — quote them (e.g. \"6.723,96 → 6.762,07 kr\") instead of guessing a manual in/out mismatch. ALSO returns hasNegativeStock — true when some (variant/instance/location) bucket is currently negative (sold before bought). This is the DOMINANT cause of Lagerværdi < FIFO: FIFO ignores negative quantities while Lagerværdi includes them, so a negative line drags Lagerværdi below FIFO. It is a TEMPORARY timing difference that self-heals when a covering receipt is booked and the automatic cost-price adjustment re-prices the out-leg to FIFO — classify it as temporary, not as something to reconcile away. negativeStockValue quantifies it: the value carried on the negative lines (≈ how much of the gap is temporary negative-stock); split the product's gap into negativeStockValue (midlertidig) vs the rest (andet). AND hasSerialStock — true when the product has serialised (product-instance) stock; basis->serie conversion is a common way to briefly go negative (the negative basis line is what creates the gap, not the serial units, which keep their own cost). Pass the optional 'location' to scope the whole explanation (headline actual/FIFO/diff, movements and signals) to one location. Each returned movement is ATTRIBUTED: it carries location, createdByUser (the 'Oprettet af' user), isManual (true = entered by a user in a stock draft / lagerkladde — a transfer, regulering or afstemning — as opposed to a document-driven purchase/sale/credit-note), sourceType, plus stockDate and appendixNo. So you can state precisely e.g. \"forskellen på lokation 26000000 skyldes en manuel flytning (bilag 7001849) foretaget af MO d. 10-12-2025, hvor 4 stk blev fjernet til 18.734,545 kr mens de bar 23.469,09 kr\". Use it on a product flagged by analyze_stock_value_file and base your explanation on the returned movements, perLocation and signals — do NOT guess the cause when you can read it here.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "productIdentifier": { "type": "string", "description": "The product's varenummer (e.g. from the analysis result)." },
                              "location": { "type": "string", "description": "Optional stock location (Lagerlokation) to scope the explanation to — pass the location name exactly as it appears in the report (e.g. '17000000' or 'Butik') when a specific (varenummer, lokation) row diverges. Omit to get the whole product plus the per-location breakdown." }
                            },
                            "required": ["productIdentifier"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "get_stock_adjustment_diagnostics",
        Description = "System-wide health of the cost-price-adjustment REQUISITIONS — big-picture causes that affect many products at once. Returns failedRequisitionCount (+ a sample error — the automatic adjustment is erroring out), pendingRequisitionCount, and blockedAdjustmentCount (adjustments blocked because their stock entries are in closed financial periods). Read-only. Call this ONCE up front, before drilling into individual products. NOTE: whether automatic adjustment is switched ON is NOT reported here — that setting can be overridden per organizational unit, so it is checked at the stock transaction's OU per product by explain_stock_discrepancy.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {}
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "get_booked_stock_value",
        Description = "Returns the BOOKED stock value (Bogført lagerværdi) from the general ledger for the current regnskab: the summed balance of the stock accounts, which are the accounts linked to the 'Inventory' system account group. This is the THIRD leg of the reconciliation — Lagerværdi (StockValue, from the file) vs Fifo lagerværdi (FifoStockValue, from the file) vs Bogført lagerværdi (this, from finance). Returns bookedStockValue and the stockAccountNumbers used. Read-only. Use it to fill the top-level reconciliation summary of the diagnosis PDF (all three totals + differences in kr and %). Pass asOfDate (the session reconciliation date) so the booked leg matches the date the file is as of. If it returns an error (e.g. no 'Inventory' account group set up), say the booked value could not be read and omit that leg.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "asOfDate": { "type": "string", "description": "Optional reconciliation date (yyyy-MM-dd) to bound the ledger balance to. Omit for the current balance. Pass the same date the stock file is as of." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "run_move_negative_stock",
        Description = "EXECUTES the dedicated Sapera job \"Stock move entries to new location\" for the negative (Flyt) buckets: it nets each negative-stock bucket against positive stock of the SAME " +
                      "product/variant/instance on ANOTHER location in the same OU, by writing compensating stock entries (minus at the negative location, plus at the covering one) at the original cost " +
                      "price, and it skips anything dated on/before the last settlement date (never touches a reconciled period). This is the CORRECT mechanism for Flyt buckets — do NOT confuse it " +
                      "with 'intern overførsel' (a different Sapera feature) and do NOT hand-build a stock-draft/transfer CSV. IMPORTANT — NO DRY RUN: this job WRITES immediately (there is no preview mode; " +
                      "the preview is list_off_fifo_buckets, whose Flyt buckets are exactly what this moves). So call it ONLY after you have shown the operator the Flyt buckets and they have confirmed. Outside a " +
                      "shadow environment it asks for the same one-time confirmation as a real run_step. By default it moves ALL negative buckets that have covering stock elsewhere (that is the whole Flyt set in one run); " +
                      "pass productIdentifier to limit to one product, or moveToLocationExceptionList (comma-separated location display names) to exclude target locations. Returns the per-move log (jobResult) and any errors. After it " +
                      "runs, re-run the diagnosis to confirm the negatives are cleared.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "productIdentifier": { "type": "string", "description": "Optional: limit the move to a single product (varenummer). Omit to move ALL negative buckets that have covering stock elsewhere (the whole Flyt set)." },
                              "moveToLocationExceptionList": { "type": "string", "description": "Optional: comma-separated stock-location display names to EXCLUDE as move targets (never move stock onto these locations)." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "set_stock_financial_date",
        Description = "The FINAL \"Afstem\" step: stamps FinancialDate on every stock entry that lacks one, as of the reconciliation date (the whole-ledger behaviour of the Afstem button). Call this ONLY at the " +
                      "very end, after (1) FIFO == Lagerværdi is reconciled AND (2) the accounting regulation draft (fase 4) has been BOOKED by the operator — because the whole premise is that stock now " +
                      "equals finance, so the date can be stamped wholesale. Do NOT use this to CREATE the reconciliation; it does not create postings, it only stamps the date once everything already balances. " +
                      "MUTATING and there is NO dry run — outside a shadow environment it asks for the same one-time confirmation as a real run_step. ALWAYS confirm with the operator that the regulation is booked before " +
                      "calling. financialDate defaults to today; pass the session reconciliation date (yyyy-MM-dd) if one was set. Returns ok + the stamped financialDate, or an error.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "financialDate": { "type": "string", "description": "The reconciliation date (yyyy-MM-dd) to stamp as FinancialDate on the un-dated stock entries. Omit for today. Use the same session reconciliation date as the rest of the work." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "check_reconciliation_preconditions",
        Description = "PRE-FLIGHT check to run BEFORE reconciling stock — verifies the lager is in a settleable state. " +
                      "Reports two blocking conditions: (1) stock-draft entries that are CREATED but NOT yet booked (a statuskladde/afstemning still in progress — unbookedStockDraftEntryCount + unbookedStockDraftCostValue), and (2) accounting draft entries on the stock accounts that are not yet booked, i.e. no BookingOperation (unbookedStockAccountDraftEntryCount + unbookedStockAccountDraftAmount). If hasBlockingItems is true, WARN the operator and recommend finishing/booking those first, because booking them will move stock/finance and any reconciliation done now would be against numbers that are about to change. Also returns stockAccountNumbers (the accounts checked). If error is set, quote it. Read-only.",
        InputSchemaJson = "{ \"type\": \"object\", \"properties\": {} }"
      },
      new ChatToolDefinition
      {
        Name = "analyze_booked_value_reconciliation",
        Description = "FASE 4 — read-only. Reconcile the file's Lagerværdi against the BOOKED (ledger) stock value, PER stock account, to produce the accounting-correction lines. ONLY meaningful once FIFO == Lagerværdi (the lager is reconciled): it returns fifoReconciled + fifoVsStockValueDiff — if fifoReconciled is false, tell the operator to finish the FIFO-vs-Lagerværdi reconciliation (off-FIFO / negative stock) FIRST and do not propose postings yet. Mechanism: each product's category maps to a stock addition/subtraction account (read straight off the product), so the file value grouped by that account is what SHOULD sit on it (targetValue); this is compared to the account's ledger balance as of the reconciliation date (bookedBalance), NET of pending finance (pendingFinance = stock that has already moved but whose invoice is not booked yet — it WILL land on the account and self-correct, so it is offset, not posted). The remaining per-account diff is the correction (direction Debet = value missing → add on the addition account; Kredit = too much → remove on the subtraction account). Returns per-account lines + totals (totalTarget = Lagerværdi, totalBooked = Bogført, totalPending, totalCorrection) and a proposedRegulationAccount (a name-matched BALANCE account — regulering/justering/afstemning — plus regulationAccountCandidates); the operator confirms it or passes regulationAccountNumber to pin it. asOfDate (yyyy-MM-dd; null = today) is the session reconciliation date and bounds the booked + pending queries. Pass the SAME columns as analyze_stock_value_file (+ variantColumn/serialColumn if present). NO writes. After the operator approves, you build the Financial-draft-entries import from these lines (see the fase-4 flow in the system prompt).",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "filePath": { "type": "string", "description": "Absolute path to the stock-value report (.xlsx/.xls/.csv), as of the reconciliation date." },
                              "identifierColumn": { "type": "string", "description": "The product-identifier (varenummer) column name, e.g. 'Produkt'." },
                              "valueColumn": { "type": "string", "description": "The actual stock-value column name, e.g. 'Lagerværdi'." },
                              "fifoColumn": { "type": "string", "description": "REQUIRED — the FIFO stock-value column, e.g. 'Lagerværdi (fifo)'. Used to check FIFO == Lagerværdi (the fase-4 gate)." },
                              "locationColumn": { "type": "string", "description": "The stock-location column name, e.g. 'Lagerlokation'." },
                              "ouColumn": { "type": "string", "description": "The organizational-unit column name, e.g. 'Org. enhed'." },
                              "antalColumn": { "type": "string", "description": "The stock-count column name, e.g. 'Antal'." },
                              "variantColumn": { "type": "string", "description": "The product-variant column name, if present." },
                              "serialColumn": { "type": "string", "description": "The serial-number column name, if present." },
                              "characterSet": { "type": "string", "description": "Optional source encoding for a CSV (e.g. '1252'); omit for Excel/UTF-8." },
                              "asOfDate": { "type": "string", "description": "The reconciliation date (afstemningsdato) as yyyy-MM-dd. Omit for today. Bounds the booked balance + pending-finance queries. The uploaded file is expected to be as of this same date." },
                              "regulationAccountNumber": { "type": "integer", "description": "Optional: pin the regulation (contra) balance account by number. Omit to let the tool name-match and propose one for the operator to confirm." }
                            },
                            "required": ["filePath", "identifierColumn", "valueColumn", "fifoColumn"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "analyze_daily_stock_accounting_diff",
        Description = "DAILY STOCK-vs-ACCOUNTING DIAGNOSIS — read-only. Reads an EXPORTED 'StockVsBooked' report (the day-by-day Lager-vs-Bogført time series; column 'Dato', " +
                      "'(C) Ændring', 'Ikke match - finansbilag', 'Ikke match - lagerbilag') and finds the days that GO WRONG. (C) Ændring is the day-over-day change in the " +
                      "(booked-effektiv-lagerværdi − finans-saldo på lagerkonti) gap — when it is non-zero on a day, that day a stock account moved in FINANCE without a matching " +
                      "STOCK movement (or vice versa). Returns the top-N days (default 20) within lookbackDays (default 100 days back from the newest date) whose |(C) Ændring| >= trivialityKr, " +
                      "ranked by |change|, EACH with its parsed not-match finans/lager bilag (appendix + amount). This is NOT about whether cumulative stock == finance (that is fase 4) — it is about " +
                      "finding the individual days/bilag that diverge. After this, DRILL INTO the not-match bilag (financial entries for the finansbilag, stock entries for the lagerbilag) to " +
                      "explain the cause: the common real fault is a SERVICE/ydelse product routed to a stock account on purchase (finance hits the stock account but no stock entry is created). Beware " +
                      "FALSE POSITIVES from the SP's mapping (it only maps SalesOrder/PosSale/PurchaseInvoice/PurchaseDelivery source types; an unmapped source shows as not-matched even when fine) — " +
                      "flag those as candidates for an SP adjustment, not a real accounting error. NO writes.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "filePath": { "type": "string", "description": "Absolute path to the exported StockVsBooked report (.xlsx/.xls/.csv)." },
                              "dateColumn": { "type": "string", "description": "Date column name. Default 'Dato'." },
                              "changeColumn": { "type": "string", "description": "The day-change column to key on. Default '(C) Ændring'." },
                              "notMatchFinansColumn": { "type": "string", "description": "Not-settled accounting-appendix column. Default 'Ikke match - finansbilag'." },
                              "notMatchLagerColumn": { "type": "string", "description": "Not-settled stock-appendix column. Default 'Ikke match - lagerbilag'." },
                              "lookbackDays": { "type": "integer", "description": "How many days back from the newest date to consider. Default 100." },
                              "topN": { "type": "integer", "description": "How many of the largest-diff days to return (cap 200). Default 20." },
                              "trivialityKr": { "type": "integer", "description": "Ignore days whose |(C) Ændring| is below this (kr). Default 2." },
                              "characterSet": { "type": "string", "description": "Optional source encoding for a CSV; omit for Excel/UTF-8." }
                            },
                            "required": ["filePath"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "get_stock_appendix",
        Description = "DRILL-IN — read-only. Look up ONE stock appendix (lagerbilag) by number and get its stock entries: product identifier, variant, serienummer, location, count, cost price, " +
                      "value, Kind, source type, stock date, whether it has a financial date, description. Use this on the 'Ikke match - lagerbilag' numbers from analyze_daily_stock_accounting_diff — " +
                      "do NOT ask the operator to look a bilag up in Sapera; look it up yourself. KEY: if isSettlementFamily is true (Kind Settlement/SettlementAdjustment — status/afstemning), the " +
                      "bilag is EXPECTED to show as not-matched until the final Afstem stamp gives it a financial date; that is NOT an accounting fault and NOT an SP mapping bug — set it aside as " +
                      "out of scope. The real faults are NON-settlement bilag (e.g. a service/ydelse product on a stock account, a manual regulation that never generated finance).",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": { "appendixNumber": { "type": "integer", "description": "The stock appendix (lagerbilag) number to look up." } },
                            "required": ["appendixNumber"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "get_accounting_appendix",
        Description = "DRILL-IN — read-only. Look up ONE accounting appendix (finansbilag) by number and get its financial entries: account number + name, amount, source type, description, " +
                      "financial date, serienummer. Use this on the 'Ikke match - finansbilag' numbers from analyze_daily_stock_accounting_diff to see WHICH account was hit and by what source — do NOT " +
                      "ask the operator to look it up in Sapera. The classic real fault: a finance posting that hit a STOCK account for a SERVICE/ydelse product on purchase, with no matching stock movement (finansbilag present, no lagerbilag).",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": { "appendixNumber": { "type": "integer", "description": "The accounting appendix (finansbilag) number to look up." } },
                            "required": ["appendixNumber"]
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "fetch_stock_value_report",
        Description = "Fetches the Lagerværdi (stock-value) report STRAIGHT FROM SAPERA and returns the path to a downloaded Excel file (.xlsx) — the exact same report the operator otherwise exports and uploads (Excel export keeps the real column headers). Use this when the operator asks you to reconcile stock value WITHOUT uploading a file (\"hent lager-rapporten selv\"). It generates the 'Stock' report as Xlsx with the right parameters (full list, grouped Kategori→Produkt→EAN→Org.enhed→Lagerlokation, with the FIFO column) and covers ALL organizational units by default; pass organizationalUnitId only if the operator wants a specific stock OU. It runs the report server-side (may take a few seconds). Then call analyze_stock_value_file on the returned filePath with identifierColumn 'Produkt', valueColumn 'Lagerværdi', fifoColumn 'Lagerværdi (fifo)', locationColumn 'Lagerlokation', ouColumn 'Org. enhed'. Read-only apart from writing the temp file. If it returns an error, tell the operator and offer to let them upload the file instead.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "organizationalUnitId": { "type": "integer", "description": "Optional: restrict the report to one organizational unit (stock OU). Omit for ALL OUs (the default), unless the operator asks to reconcile a specific lager/OU." },
                              "directory": { "type": "string", "description": "Optional: absolute folder to save the report in (and use as the working folder for the review CSV / PDF that follow). Pass the folder when the operator names a working directory; omit to default to the Downloads folder." }
                            }
                          }
                          """
      },
      new ChatToolDefinition
      {
        Name = "get_unposted_stock_entries",
        Description = "Stock entries in the CURRENT calendar year whose finance has NOT been generated yet (no FinancialDate / Finansdato). A sale draws stock when the sales order closes but the invoice " +
                      "may be booked later; a goods receipt adds stock immediately but finance only when the purchase invoice is booked; a manual stock-draft posting only creates finance if its journal is set to. " +
                      "Only entries that ACTUALLY moved stock (Antal ≠ 0) are counted — a reservation on an unfinished sales order (Count 0) has not drawn stock yet and is excluded. So the summed CostAmount of " +
                      "these entries is the part of the Lagerværdi-vs-Bogført lagerværdi gap that is merely PENDING finance (self-resolving when the invoices/receipts are booked) — NOT a permanent discrepancy. " +
                      "Returns: totalCount (true total), scannedCount + capped (a bounded sample is scanned when there are very many), scannedCostAmount, byKind, and topAppendices — the biggest appendices/vouchers " +
                      "by amount (appendixNo + date + kr), i.e. the CONCRETE list of invoices/vouchers to book. Use topAppendices to LIST what to book rather than only quoting a count. Read-only.",
        InputSchemaJson = """{ "type": "object", "properties": {} }"""
      },
      new ChatToolDefinition
      {
        Name = "create_stock_value_diagnosis_pdf",
        Description = "Render the finished stock-value-vs-FIFO diagnosis to a PDF next to the uploaded report. YOU compose the content in plain Danish from what analyze_stock_value_file, get_stock_adjustment_diagnostics " +
                      "and explain_stock_discrepancy returned — this tool only lays it out. Call it as the FINAL step, after you have analysed the file, checked the system-wide diagnostics and investigated the biggest discrepancies. Put the key figures " +
                      "(total Lagerværdi vs total Fifo lagerværdi, number of diverging products, total kr difference — never call StockValue 'bogført', that term is reserved for the GL stock accounts and is out of scope) in summaryLines; one section per product (or per theme) with the cause in the body; and the concrete fixes the customer must carry out (enable the 'Adjust stock cost prices' setting, approve N blocked adjustments / open the period, fix " +
                      "failed requisitions, investigate zero-cost receipts, book a FIFO correction, …) in actions, most important first. Returns the pdfPath and opened (whether the PDF was launched in the OS default PDF viewer — it " +
                      "opens automatically, like a double-click). Read-only apart from writing and opening the PDF file.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "filePath": { "type": "string", "description": "Absolute path to the uploaded stock-value report; the PDF is written next to it." },
                              "customerName": { "type": "string", "description": "Customer / company name for the report header (optional)." },
                              "title": { "type": "string", "description": "Report title (optional; defaults to 'Lagerværdi vs. FIFO – diagnose')." },
                              "reconciliation": {
                                "type": "object",
                                "description": "The top-level three-way reconciliation totals for the whole file, rendered as a table at the top with pairwise differences in kr and %. Fill stockValue + fifoValue from analyze_stock_value_file (totalStockValue / totalFifoValue) and bookedValue from get_booked_stock_value. Omit a leg (or the whole object) if unavailable.",
                                "properties": {
                                  "stockValue": { "type": "number", "description": "Total Lagerværdi (StockValue) across the file." },
                                  "fifoValue": { "type": "number", "description": "Total Fifo lagerværdi (FifoStockValue) across the file." },
                                  "bookedValue": { "type": "number", "description": "Bogført lagerværdi from finance (get_booked_stock_value.bookedStockValue)." },
                                  "temporaryNegativeStockValue": { "type": "number", "description": "The temporary negative-stock part of the Lagerværdi-vs-FIFO gap (self-resolving) = analyze_stock_value_file.negativeStockValue. Rendered as an attribution sub-row." },
                                  "permanentDiff": { "type": "number", "description": "The permanent part that needs action = totalDiff - negativeStockValue. Rendered as a HIGHLIGHTED row — this is the number that matters. ALWAYS pass this and temporaryNegativeStockValue when there is negative stock." }
                                }
                              },
                              "summaryLines": { "type": "array", "items": { "type": "string" }, "description": "Headline figures / key findings, one per line (e.g. total Lagerværdi vs total Fifo lagerværdi, number of diverging products, total kr difference, whether automatic adjustment is on)." },
                              "sections": {
                                "type": "array",
                                "description": "One block per product or theme: a heading and a plain-Danish body explaining the cause.",
                                "items": {
                                  "type": "object",
                                  "properties": {
                                    "heading": { "type": "string", "description": "e.g. the varenummer + product name, or a theme like 'Fejlede reguleringer'." },
                                    "body": { "type": "string", "description": "The cause in plain Danish; use newlines to separate paragraphs." },
                                    "priorAdjustmentsFound": { "type": "boolean", "description": "Set true ONLY when explain_stock_discrepancy.recommendStatusCount is true for this product. The report appends the exact marker line 'Tidligere justeringer fundet.' itself — do NOT type that sentence in the body." }
                                  }
                                }
                              },
                              "actions": { "type": "array", "items": { "type": "string" }, "description": "Concrete recommended actions the customer must take, most important first." }
                            },
                            "required": ["filePath"]
                          }
                          """
      },
        new ChatToolDefinition
      {
        Name = "build_location_move_file",
        Description =
          "Builds a stock-location-MOVE import file from an already-fetched stock-value report — use this when the operator wants to MOVE stock quantity off a stock location " +
          "(e.g. \"flyt alt fra 'Ingen lokation' over på den rigtige hylde\"). It reads the WHOLE report (you only ever see a sample, so you CANNOT build this yourself by reading rows) " +
          "and, for every row sitting on fromLocation with a non-zero count, writes TWO rows: an afgang (−count) on fromLocation and a matching tilgang (+count) on the chosen target. " +
          "The report is already at the right grain (one row per product/variant/serial/location) so nothing is grouped. A single Stock-draft row can only set ONE (product, location, count), which is why a move needs two rows " +
          "— do NOT hand-build them from the sample. Pass costColumn (the report's per-unit cost column, e.g. 'Kostpris') so the SAME cost is written on both the afgang and tilgang and the move stays " +
          "VALUE-NEUTRAL — without it the import gives the incoming leg the product's current default cost, which can differ from the moved units' cost and shift the Lagerværdi. When you set up the Stock draft import, " +
          "map Kostpris→CostPrice too. The TARGET is chosen by targetStrategy — ASK the operator which they want before calling: 'fixed' = one toLocation for everything (ask for toLocation); 'moststock' = per item, the report " +
          "location (other than fromLocation) where it holds the most stock; 'priority' = per item, its highest-priority location among those it appears on in the report. For 'moststock'/'priority', ALSO ask what to do " +
          "with items that sit ONLY on fromLocation (no other location): pass toLocation as a fallback location, or omit it to SKIP+report them (skippedNoTargetRows/skippedNoTargetSamples). fromLocation is the " +
          "location they want emptied (a real name like 'Ingen lokation'). " +
          "After it returns, set up a \"Stock draft entries\" import on resultCsvPath into a DELIVERY journal (the count is a movement ±, not an absolute) — suggest the existing 'Flyt lokation' journal via list_journals and set DraftIdentifier to it — mapping Varenummer→identifier (Identifier), Lokation→Location, Antal→StockCount (and Serienummer→SerialNumber if present), " +
          "then dry_run. Returns resultCsvPath, itemsMoved, totalQuantity, resolvedByStrategy/usedFallback, skippedVariantRows/skippedZeroRows/skippedNoTargetRows (+ samples) — REPORT skipped variant rows AND skipped-no-target rows " +
          "to the operator. If error is set, quote it. The only write is the CSV; Sapera is unchanged.",
        InputSchemaJson =
          """
          {
            "type": "object",
            "properties": {
              "filePath": { "type": "string", "description": "Absolute path to the stock-value report (.xlsx/.xls/.csv) already fetched/uploaded — the same file used for analyze_stock_value_file." },
              "identifierColumn": { "type": "string", "description": "The product-identifier (varenummer) column name, e.g. 'Produkt'." },
              "locationColumn": { "type": "string", "description": "The stock-location column name, e.g. 'Lagerlokation'." },
              "antalColumn": { "type": "string", "description": "The stock-count column to move, e.g. 'Lagerantal' (the physical stock quantity)." },
              "fromLocation": { "type": "string", "description": "The source location to empty — a real location name exactly as it appears in the report, e.g. 'Ingen lokation'." },
              "targetStrategy": { "type": "string", "enum": ["fixed", "moststock", "priority"], "description": "How each item's target location is chosen. 'fixed' = one toLocation for all; 'moststock' = per item, the report location (other than fromLocation) with the most stock; 'priority' = per item, its highest-priority location among those it appears on in the report. Default 'fixed'. ASK the operator which they want." },
              "toLocation": { "type": "string", "description": "For 'fixed': the single target location (REQUIRED — ask if not named). For 'moststock'/'priority': an OPTIONAL fallback location for items that sit only on fromLocation; omit to skip+report those instead." },
              "serialColumn": { "type": "string", "description": "The serial-number column name, if present (carried through so serial goods move with their serienummer)." },
              "variantColumn": { "type": "string", "description": "The product-variant column name, if present. Rows with a variant value are skipped and reported." },
              "ouColumn": { "type": "string", "description": "The organizational-unit column name, e.g. 'Org. enhed'. Recommended for 'moststock'/'priority' so stock is only consolidated within the same OU." },
              "costColumn": { "type": "string", "description": "The per-unit cost-price column in the report, e.g. 'Kostpris'. Pass it so the SAME cost is written on both the afgang and tilgang (value-neutral move); then also map Kostpris→CostPrice on the Stock draft import. Omit only if the report has no cost column." },
              "characterSet": { "type": "string", "description": "Optional source encoding for a CSV (e.g. '1252'); omit for Excel/UTF-8." },
              "outputFileName": { "type": "string", "description": "Optional output CSV name; defaults to lager_flyt_<from>_til_<to>.csv (fixed) or lager_flyt_<from>_<strategy>.csv next to the report." }
            },
            "required": ["filePath", "identifierColumn", "locationColumn", "antalColumn", "fromLocation"]
          }
          """
      },
      new ChatToolDefinition
      {
        Name = "construct_demo_data",
        Description = "DESTRUCTIVE / WRITES REAL DATA. Constructs a realistic 'skov og have' (forest & garden) DEMO dataset and imports it into the " +
                      "CURRENTLY-LOGGED-IN tenant. Fase 0 seeds master data: ~12 suppliers, ~200 customers, 6 product categories and 40 products, all keyed on " +
                      "DEMO-* identifiers. Fase 1 then generates CORRELATED purchase + sales DRAFT invoices over a time window (a seasonal revenue curve with " +
                      "year-over-year growth; professionals get large machine baskets, private customers small consumable baskets; purchases replenish stock before " +
                      "the sales that consume it). Payments (journal postings) are a separate later increment and are NOT created. It generates CSV files and " +
                      "drives the existing imports in dependency order. ONLY use this on a throwaway DEMO tenant — it creates real data in whatever " +
                      "tenant is logged in, and there is no automatic undo (re-running only updates the same DEMO-* records / DEMO invoice numbers). Before " +
                      "calling: confirm with the operator IN THEIR OWN WORDS that the currently logged-in tenant is a demo/test tenant and that they want demo data " +
                      "created. Outside a shadow environment the tool also asks for an explicit confirmation dialog (once per session), the same as a real import run.",
        InputSchemaJson = """
                          {
                            "type": "object",
                            "properties": {
                              "confirm": { "type": "boolean", "description": "Optional acknowledgement that this writes real demo data to the current tenant. The tool still enforces the non-shadow confirmation dialog regardless of this value." },
                              "fromDate": { "type": "string", "description": "Optional ISO date (e.g. '2024-01-01') overriding the Fase 1 document window start. When omitted the window bootstraps to today minus 24 months. The window end is always today." }
                            }
                          }
                          """
      }
    ];
  }
}
