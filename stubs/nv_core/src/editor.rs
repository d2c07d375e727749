// The box editor: an EditorSession over one field's lines ("default" or "box:<id>"), on a live
// page (every edit is the page's content at once, and a page undo step) or over document bytes
// (kept to itself).
// Offsets are view offsets: lines joined by "\n", in UTF-16 units.

use crate::callbacks::{task_callbacks_in, TaskCallbacksObj};
use crate::ffi::{arg, arg_bytes, arg_str, obj_in, obj_out, ret, ret_str, FfiError, RustBuffer, Writer};
use crate::json::Json;
use crate::livepage::{notify, LivePage};
use crate::pages::*;
use crate::store::lock;
use crate::table::{self, Rows};
use crate::tree::TrashKind;
use std::collections::{BTreeMap, BTreeSet};
use std::ops::Range;
use std::sync::{Arc, Mutex};

#[derive(Debug)]
pub enum EditorError {
    InvalidPage(String),
    NoSuchBox(String),
    UnknownCommand(String),
    InvalidArgs(String),
}

impl FfiError for EditorError {
    fn write(&self, w: &mut Writer) {
        let (tag, m) = match self {
            EditorError::InvalidPage(m) => (1, m),
            EditorError::NoSuchBox(m) => (2, m),
            EditorError::UnknownCommand(m) => (3, m),
            EditorError::InvalidArgs(m) => (4, m),
        };
        w.i32(tag).str(m);
    }
}

#[derive(Clone, Default)]
struct Snap {
    lines: Vec<Line>,
    sel: (u32, u32),
}

#[derive(Default)]
pub struct Ed {
    lines: Vec<Line>,
    /// anchor, head
    sel: (u32, u32),
    undo: Vec<Snap>,
    redo: Vec<Snap>,
    rev: u64,
    text_rev: u64,
    composing: Option<(u32, u32)>,
    /// picked line indexes
    picks: BTreeSet<usize>,
    /// the last step was typing (typing runs are one undo step)
    typing: bool,
    /// where a suggestion the user dismissed starts (it stays shut while typed on)
    dismissed: Option<u32>,
    /// the slash menu's highlighted item
    highlight: u32,
}

pub struct EditorSession {
    page: Option<Arc<LivePage>>,
    field: String,
    tasks: TaskCallbacksObj,
    ed: Mutex<Ed>,
    /// the titles of the task lines this session removed, for when they come back
    gone: Mutex<BTreeMap<String, String>>,
}

/// What a change asks for after the session's lock is released.
#[derive(Default)]
struct After {
    changed: bool,
    created: Vec<(String, String, bool)>,
}

/// The slash menu: (title, description, icon).
const SLASH: &[(&str, &str, &str)] = &[
    ("Text", "Plain text", "type"),
    ("Heading 1", "Big section heading", "heading-1"),
    ("Heading 2", "Medium section heading", "heading-2"),
    ("Heading 3", "Small section heading", "heading-3"),
    ("Bullet list", "A simple bulleted list", "list"),
    ("Numbered list", "A list with numbers", "list-ordered"),
    ("To-do list", "Track things to do", "list-todo"),
    ("Quote", "Capture a quote", "quote"),
    ("Code", "A code block", "code"),
    ("Divider", "A line between blocks", "minus"),
    ("Table", "A table of rows and columns", "table"),
    ("Callout", "Make a note stand out", "message-square"),
    ("Toggle", "Content that folds away", "chevron-right"),
    ("Image", "Upload an image", "image"),
    ("File", "Attach a file", "paperclip"),
];

/// The slash items whose title holds the query.
fn slash_items(query: &str) -> Vec<&'static (&'static str, &'static str, &'static str)> {
    SLASH.iter().filter(|(t, ..)| t.to_lowercase().contains(&query.to_lowercase())).collect()
}

/// A suggestion typed at the caret: its trigger (1 "/", 2 "[[", 3 "@") and query, over view
/// offsets [from, to).
struct Suggest {
    trigger: i32,
    query: String,
    from: u32,
    to: u32,
}

const LANGS: &[(&str, &str)] = &[("plain", "Plain text"), ("rust", "Rust"), ("csharp", "C#"), ("javascript", "JavaScript"), ("python", "Python"), ("json", "JSON"), ("sql", "SQL")];

// ---- line geometry ----

impl Ed {
    fn starts(&self) -> Vec<u32> {
        let mut at = 0;
        self.lines
            .iter()
            .map(|l| {
                let s = at;
                at += l.len16() + 1;
                s
            })
            .collect()
    }
    fn len(&self) -> u32 {
        self.lines.iter().map(|l| l.len16() + 1).sum::<u32>().saturating_sub(1)
    }
    /// (line, column) of a view offset.
    fn at(&self, off: u32) -> (usize, u32) {
        let starts = self.starts();
        let off = off.min(self.len());
        let i = starts.iter().rposition(|s| *s <= off).unwrap_or(0);
        (i, (off - starts[i]).min(self.lines[i].len16()))
    }
    fn off(&self, line: usize, col: u32) -> u32 {
        self.starts()[line] + col
    }
    fn range(&self) -> (u32, u32) {
        let (a, h) = self.sel;
        (a.min(h).min(self.len()), a.max(h).min(self.len()))
    }
    fn text(&self) -> String {
        self.lines.iter().map(|l| l.text.as_str()).collect::<Vec<_>>().join("\n")
    }
    fn snap(&self) -> Snap {
        Snap { lines: self.lines.clone(), sel: self.sel }
    }
    fn restore(&mut self, s: Snap) {
        self.lines = s.lines;
        self.sel = s.sel;
        self.composing = None;
        self.picks.clear();
    }
    fn caret(&mut self, off: u32) {
        self.sel = (off, off);
    }

    /// Deletes [from, to) (across lines: the first line keeps its kind).
    fn delete(&mut self, from: u32, to: u32) {
        if from >= to {
            return;
        }
        let (l1, c1) = self.at(from);
        let (l2, c2) = self.at(to);
        if l1 == l2 {
            cut_line(&mut self.lines[l1], c1, c2);
        } else {
            let tail = {
                let last = &mut self.lines[l2];
                cut_line(last, 0, c2);
                last.clone()
            };
            let first = &mut self.lines[l1];
            let n = first.len16();
            cut_line(first, c1, n);
            join_line(first, &tail);
            self.lines.drain(l1 + 1..=l2);
        }
        self.caret(from);
    }

    /// Inserts text at the caret (after deleting the selection); "\n" splits lines.
    fn insert(&mut self, text: &str) {
        let (a, b) = self.range();
        self.delete(a, b);
        let mut at = a;
        for (i, part) in text.split('\n').enumerate() {
            if i > 0 {
                self.split(at);
                at += 1;
            }
            let (l, c) = self.at(at);
            insert_line(&mut self.lines[l], c, part);
            at += u16len(part);
            self.caret(at);
            self.input_rule(c);
            at = self.sel.1;
        }
    }

    /// Splits the line at `off`; the new line keeps the list (a heading's tail is a paragraph, a
    /// toggle summary's goes in the toggle).
    fn split(&mut self, off: u32) {
        let (l, c) = self.at(off);
        let line = &mut self.lines[l];
        let mut tail = line.clone();
        let n = line.len16();
        cut_line(line, c, n);
        cut_line(&mut tail, 0, c);
        if tail.kind != "codeBlock" {
            tail.kind = "paragraph".into();
            tail.level = 0;
        }
        if tail.list == "detailsSummary" {
            tail.list = "detailsContent".into();
        }
        tail.checked = false;
        tail.task_id = None;
        self.lines.insert(l + 1, tail);
    }

    /// Markdown-style shortcuts typed at a line's start ("- ", "1. ", "# ", "[] ", "> "), when
    /// the text just typed (from column `from`) reaches the end of one.
    fn input_rule(&mut self, from: u32) {
        let (l, c) = self.at(self.sel.1);
        let line = &mut self.lines[l];
        if line.kind != "paragraph" || !line.list.is_empty() {
            return;
        }
        let rules = ["- ", "* ", "1. ", "[] ", "[ ] ", "> ", "# ", "## ", "### "];
        let Some(head) = rules.iter().find(|r| line.text.starts_with(**r) && from < u16len(r) && c >= u16len(r)) else { return };
        let head = head.to_string();
        let (list, kind, level) = match head.as_str() {
            "- " | "* " => ("bulletList", "paragraph", 0),
            "1. " => ("orderedList", "paragraph", 0),
            "[] " | "[ ] " => ("taskList", "paragraph", 0),
            "> " => ("blockquote", "paragraph", 0),
            "# " => ("", "heading", 1),
            "## " => ("", "heading", 2),
            "### " => ("", "heading", 3),
            _ => return,
        };
        let n = u16len(&head);
        cut_line(line, 0, n);
        line.list = list.into();
        line.kind = kind.into();
        line.level = level;
        self.sel = (self.sel.1 - n, self.sel.1 - n);
    }

    fn lines_in_sel(&self) -> std::ops::RangeInclusive<usize> {
        let (a, b) = self.range();
        self.at(a).0..=self.at(b).0
    }

    fn enter(&mut self) {
        let (a, b) = self.range();
        self.delete(a, b);
        let (l, _) = self.at(a);
        let line = &self.lines[l];
        if line.text.is_empty() && !line.list.is_empty() && line.list != "table" {
            // Enter on an empty list line leaves the list.
            let line = &mut self.lines[l];
            if line.indent > 0 {
                line.indent -= 1;
            } else {
                line.list.clear();
            }
            return;
        }
        self.split(a);
        self.caret(a + 1);
    }

    fn backspace(&mut self) -> bool {
        let (a, b) = self.range();
        if a != b {
            self.delete(a, b);
            return true;
        }
        let (l, c) = self.at(a);
        if c == 0 {
            let table = self.lines[l].list == "table";
            if table && (l == 0 || self.lines[l - 1].attrs != self.lines[l].attrs) {
                return false; // a cell's start
            }
            let line = &mut self.lines[l];
            if !table && (!line.list.is_empty() || line.kind != "paragraph") {
                // At a block's start Backspace first makes it a plain paragraph.
                line.list.clear();
                line.indent = 0;
                if line.kind != "taskRef" {
                    line.kind = "paragraph".into();
                    line.level = 0;
                    return true;
                }
            }
            if l == 0 {
                return false;
            }
            if self.lines[l].kind == "taskRef" || self.lines[l - 1].kind == "taskRef" || self.lines[l - 1].kind == "horizontalRule" {
                let drop = if self.lines[l].text.is_empty() && self.lines[l].kind != "taskRef" { l } else { l - 1 };
                self.lines.remove(drop);
                let off = if drop == l { self.off(l - 1, self.lines[l - 1].len16()) } else { self.off(l - 1, 0) };
                self.caret(off);
                return true;
            }
        }
        let prev = prev_char(&self.lines[l].text, c);
        self.delete(if c == 0 { a - 1 } else { a - (c - prev) }, a);
        true
    }

    fn forward_delete(&mut self) -> bool {
        let (a, b) = self.range();
        if a != b {
            self.delete(a, b);
            return true;
        }
        if a >= self.len() {
            return false;
        }
        let (l, c) = self.at(a);
        let ls = &self.lines;
        if c >= ls[l].len16() && (ls[l].list == "table" || ls[l + 1].list == "table") && ls[l].attrs != ls[l + 1].attrs {
            return false; // a cell's end
        }
        let n = if c >= self.lines[l].len16() { 1 } else { next_char(&self.lines[l].text, c) - c };
        self.delete(a, a + n);
        true
    }

    fn indent(&mut self, by: i32) -> bool {
        let mut done = false;
        for i in self.lines_in_sel() {
            let l = &mut self.lines[i];
            if !is_list(&l.list) {
                continue;
            }
            let n = (l.indent as i32 + by).clamp(0, 8) as u8;
            done |= n != l.indent;
            l.indent = n;
        }
        done
    }

    fn move_caret(&mut self, key: &str, extend: bool) -> bool {
        let h = self.sel.1.min(self.len());
        let (l, c) = self.at(h);
        let (a, b) = self.range();
        let to = match key {
            "Left" if !extend && a != b => a,
            "Right" if !extend && a != b => b,
            "Left" if c == 0 => h.saturating_sub(1),
            "Left" => h - (c - prev_char(&self.lines[l].text, c)),
            "Right" if c >= self.lines[l].len16() => (h + 1).min(self.len()),
            "Right" => h + (next_char(&self.lines[l].text, c) - c),
            "Home" => self.off(l, 0),
            "End" => self.off(l, self.lines[l].len16()),
            "Up" if l == 0 => 0,
            "Up" => self.off(l - 1, c.min(self.lines[l - 1].len16())),
            "Down" if l + 1 >= self.lines.len() => self.len(),
            "Down" => self.off(l + 1, c.min(self.lines[l + 1].len16())),
            _ => return false,
        };
        self.sel = if extend { (self.sel.0, to) } else { (to, to) };
        true
    }

    /// Toggles a mark over the selection (on everywhere unless it already covers all of it).
    fn toggle_mark(&mut self, kind: i32, value: Option<String>, force: Option<bool>) -> bool {
        let (a, b) = self.range();
        if a == b {
            return false;
        }
        let starts = self.starts();
        let parts: Vec<(usize, u32, u32)> = self
            .lines_in_sel()
            .map(|i| (i, a.max(starts[i]) - starts[i], b.min(starts[i] + self.lines[i].len16()) - starts[i]))
            .filter(|(_, f, t)| t > f)
            .collect();
        let all = parts.iter().all(|(i, f, t)| self.lines[*i].marks.iter().any(|m| m.kind == kind && m.from <= *f && m.to >= *t));
        let on = force.unwrap_or(!all);
        for (i, f, t) in parts {
            let line = &mut self.lines[i];
            unmark(line, kind, f, t);
            if on {
                line.marks.push(Span { from: f, to: t, kind, value: value.clone() });
            }
            tidy(line);
        }
        true
    }

    fn set_block(&mut self, kind: &str, level: u8, list: Option<&str>) -> bool {
        for i in self.lines_in_sel() {
            let l = &mut self.lines[i];
            if l.kind == "taskRef" {
                continue;
            }
            l.kind = kind.into();
            l.level = level;
            if let Some(list) = list.filter(|_| l.list != "table") {
                l.list = list.into();
                if list.is_empty() {
                    l.indent = 0;
                }
            }
        }
        true
    }

    fn toggle_list(&mut self, list: &str) -> bool {
        let all = self.lines_in_sel().all(|i| self.lines[i].list == list);
        for i in self.lines_in_sel() {
            let l = &mut self.lines[i];
            if l.list == "table" {
                continue;
            }
            l.list = if all { String::new() } else { list.into() };
            if all {
                l.indent = 0;
            }
            if l.kind == "heading" || l.kind == "codeBlock" {
                l.kind = "paragraph".into();
            }
        }
        true
    }

    /// Moves line `from` to before/after line `to`.
    fn move_line(&mut self, from: usize, to: usize, after: bool) -> bool {
        if from >= self.lines.len() || to >= self.lines.len() || (from == to) {
            return false;
        }
        let line = self.lines.remove(from);
        let to = if to > from { to - 1 } else { to } + after as usize;
        self.lines.insert(to.min(self.lines.len()), line);
        let off = self.off(to.min(self.lines.len() - 1), 0);
        self.caret(off);
        true
    }

    /// Puts a block line (image, file) after the caret's line (not in a table: its cells hold text).
    fn add_block_line(&mut self, kind: &str, attrs: Json) -> bool {
        let (l, _) = self.at(self.sel.1);
        if self.lines[l].list == "table" {
            return false;
        }
        let line = Line { kind: kind.into(), attrs: attrs.dump(), ..Default::default() };
        let at = if self.lines[l].text.is_empty() && self.lines[l].kind == "paragraph" { self.lines[l] = line; l } else { self.lines.insert(l + 1, line); l + 1 };
        let off = self.off(at, 0);
        self.caret(off);
        true
    }

    /// Makes the caret's line a toggle's summary, with an empty line in the toggle after it.
    fn add_toggle(&mut self) -> bool {
        let (l, _) = self.at(self.sel.1);
        if self.lines[l].list == "table" {
            return false;
        }
        (self.lines[l].list, self.lines[l].indent) = ("detailsSummary".into(), 0);
        self.lines.insert(l + 1, Line { list: "detailsContent".into(), ..Line::para("") });
        true
    }
}

// ---- suggestions, mentions and page links ----

impl Ed {
    /// The suggestion typed at the caret: "/" or "@" at a word's start and a query without spaces
    /// (slash items matching it), or "[[" and the page title typed so far; none in code or with a
    /// selection.
    fn trigger(&self) -> Option<Suggest> {
        let (a, b) = self.range();
        let (l, c) = self.at(b);
        let line = &self.lines[l];
        let before = &line.text[..byte_at(&line.text, c)];
        if a != b || line.kind == "codeBlock" {
            return None;
        }
        let (at, trigger, query) = [("/", 1), ("[[", 2), ("@", 3)]
            .iter()
            .filter_map(|(t, k)| {
                let i = before.rfind(t)?;
                let query = &before[i + t.len()..];
                let word = *k == 2 || before[..i].chars().last().map_or(true, char::is_whitespace);
                let spaced = *k != 2 && query.contains(char::is_whitespace);
                (word && !spaced && !query.contains(['\u{FFFC}', ']'])).then_some((i, *k, query))
            })
            .max_by_key(|f| f.0)?;
        if trigger == 1 && slash_items(query).is_empty() {
            return None;
        }
        Some(Suggest { trigger, query: query.into(), from: self.off(l, u16len(&before[..at])), to: b })
    }

    /// The open suggestion: the one typed at the caret, unless dismissed.
    fn suggestion(&self) -> Option<Suggest> {
        self.trigger().filter(|s| Some(s.from) != self.dismissed)
    }

    /// EditorSuggestion (optional): the slash menu lists its items; page links and mentions list
    /// the app's own. Document positions are the view's.
    fn write_suggestion(&self, w: &mut Writer) {
        let Some(s) = self.suggestion() else {
            w.u8(0);
            return;
        };
        let items = if s.trigger == 1 { slash_items(&s.query) } else { vec![] };
        w.u8(1).i32(s.trigger).str(&s.query).u32(s.from).u32(s.to).u32(s.from).u32(s.to);
        w.put(&items.iter().map(|i| i.0.to_string()).collect::<Vec<_>>());
        w.i32(items.len() as i32);
        items.iter().for_each(|(t, d, i)| {
            w.str(t).str(t).str(d).str(i);
        });
        w.put(&(s.trigger == 1).then(|| self.highlight.min(items.len() as u32 - 1)));
    }

    /// Takes out the open suggestion's trigger and query, when it is of this trigger.
    fn take_trigger(&mut self, trigger: i32) {
        if let Some(s) = self.suggestion().filter(|s| s.trigger == trigger) {
            self.delete(s.from, s.to);
        }
    }

    /// Puts an atom (a mention or page link, `value` its attributes) in place of the suggestion
    /// that asked for it, the caret after it.
    fn put_atom(&mut self, trigger: i32, kind: i32, value: String) -> bool {
        self.take_trigger(trigger);
        self.insert("\u{FFFC}");
        let (l, c) = self.at(self.sel.1);
        self.lines[l].marks.push(Span { from: c - 1, to: c, kind, value: Some(value) });
        tidy(&mut self.lines[l]);
        true
    }
}

// ---- tables ----

impl Ed {
    /// The run of table lines around line `l`.
    fn table_span(&self, l: usize) -> Option<Range<usize>> {
        let cell = |i: &usize| self.lines[*i].list == "table";
        cell(&l).then(|| (0..l).rev().take_while(cell).last().unwrap_or(l)..l + (l..self.lines.len()).take_while(cell).count())
    }

    /// The caret's table: its lines, its rows and the (row, cell) of each of its lines.
    fn table(&self) -> Option<(Range<usize>, Rows, Vec<(usize, usize)>)> {
        let span = self.table_span(self.at(self.sel.1).0)?;
        let (rows, at) = table::rows(&self.lines[span.clone()]);
        Some((span, rows, at))
    }

    /// The (row, cell) of a view offset, when it is in the table `span` holds.
    fn cell_of(&self, span: &Range<usize>, at: &[(usize, usize)], off: u32) -> Option<(usize, usize)> {
        let l = self.at(off).0;
        span.contains(&l).then(|| at[l - span.start])
    }

    /// Changes the caret's table: `f` gets its rows and the (row, cell) of the head and the anchor
    /// (when in it) and answers the cell the caret goes to (None: no change). Empty rows go, and the
    /// table with its last row.
    fn with_table(&mut self, f: impl FnOnce(&mut Rows, (usize, usize), Option<(usize, usize)>) -> Option<(usize, usize)>) -> bool {
        let Some((span, mut rows, at)) = self.table() else { return false };
        let (head, anchor) = (self.cell_of(&span, &at, self.sel.1), self.cell_of(&span, &at, self.sel.0));
        let Some((r, i)) = head.and_then(|h| f(&mut rows, h, anchor)) else { return false };
        while let Some(empty) = rows.iter().position(Vec::is_empty) {
            table::delete_row(&mut rows, empty);
        }
        let r = r.min(rows.len().saturating_sub(1));
        let i = rows.get(r).map_or(0, |row| i.min(row.len() - 1));
        let before: usize = rows.iter().enumerate().flat_map(|(rr, row)| row.iter().enumerate().filter(move |(ii, _)| (rr, *ii) < (r, i))).map(|(_, c)| c.lines.len()).sum();
        let start = span.start;
        self.lines.splice(span, table::lines(&rows));
        if self.lines.is_empty() {
            self.lines.push(Line::para(""));
        }
        let off = self.off((start + before).min(self.lines.len() - 1), 0);
        self.caret(off);
        true
    }

    /// Puts a table of empty cells after the caret's line (in its place when that is an empty
    /// paragraph), with a paragraph after it when it ends the field; the caret in its first cell.
    fn insert_table(&mut self, n: usize, m: usize, header: bool) -> bool {
        let (l, _) = self.at(self.sel.1);
        if n == 0 || m == 0 || self.lines[l].list == "table" {
            return false;
        }
        let rows: Rows = (0..n).map(|r| (0..m).map(|_| table::Cell::empty(header && r == 0)).collect()).collect();
        let at = if self.lines[l].text.is_empty() && self.lines[l].kind == "paragraph" { self.lines.remove(l); l } else { l + 1 };
        self.lines.splice(at..at, table::lines(&rows));
        if at + n * m == self.lines.len() {
            self.lines.push(Line::para(""));
        }
        let off = self.off(at, 0);
        self.caret(off);
        true
    }

    /// Tab in a table: the caret to the start of the next (or previous) cell.
    fn next_cell(&mut self, back: bool) -> bool {
        let Some((span, _, at)) = self.table() else { return false };
        let k = self.at(self.sel.1).0 - span.start;
        let to = match back {
            true => (0..k).rev().find(|j| at[*j] != at[k]).and_then(|j| at.iter().position(|p| *p == at[j])),
            false => (k..at.len()).find(|j| at[*j] != at[k]),
        };
        let Some(to) = to else { return false };
        let off = self.off(span.start + to, 0);
        self.caret(off);
        true
    }
}

// ---- line helpers (UTF-16 columns) ----

fn cut_line(l: &mut Line, from: u32, to: u32) {
    let (a, b) = (byte_at(&l.text, from), byte_at(&l.text, to));
    l.text.replace_range(a..b, "");
    let n = to - from;
    for m in &mut l.marks {
        let shift = |x: u32| if x >= to { x - n } else if x > from { from } else { x };
        m.from = shift(m.from);
        m.to = shift(m.to);
    }
    tidy(l);
}

fn insert_line(l: &mut Line, at: u32, s: &str) {
    let n = u16len(s);
    if n == 0 {
        return;
    }
    let b = byte_at(&l.text, at);
    l.text.insert_str(b, s);
    for m in &mut l.marks {
        // Text typed at a mark's end (or inside it) takes the mark; a link does not grow.
        if m.from >= at && !(m.from == at && m.from == 0 && m.to > 0 && false) {
            if m.from > at || m.to == m.from {
                m.from += n;
            } else {
                m.from += n;
            }
            m.to += n;
        } else if m.to >= at && (m.to > at || (m.kind != 6 && m.kind < MENTION)) {
            m.to += n;
        }
    }
}

fn join_line(l: &mut Line, tail: &Line) {
    let n = l.len16();
    l.text.push_str(&tail.text);
    l.marks.extend(tail.marks.iter().map(|m| Span { from: m.from + n, to: m.to + n, ..m.clone() }));
    tidy(l);
}

fn prev_char(s: &str, col: u32) -> u32 {
    let mut at = 0;
    let mut last = 0;
    for c in s.chars() {
        if at >= col {
            break;
        }
        last = at;
        at += c.len_utf16() as u32;
    }
    last
}

fn next_char(s: &str, col: u32) -> u32 {
    let mut at = 0;
    for c in s.chars() {
        at += c.len_utf16() as u32;
        if at > col {
            return at;
        }
    }
    at
}

/// Removes a mark kind from [from, to), splitting marks that reach past it.
fn unmark(l: &mut Line, kind: i32, from: u32, to: u32) {
    let mut out = Vec::new();
    for m in l.marks.drain(..) {
        if m.kind != kind || m.to <= from || m.from >= to {
            out.push(m);
            continue;
        }
        if m.from < from {
            out.push(Span { to: from, ..m.clone() });
        }
        if m.to > to {
            out.push(Span { from: to, ..m.clone() });
        }
    }
    l.marks = out;
}

/// Drops empty marks and joins touching marks of one kind and value.
fn tidy(l: &mut Line) {
    l.marks.retain(|m| m.to > m.from);
    l.marks.sort_by(|a, b| (a.kind, &a.value, a.from).cmp(&(b.kind, &b.value, b.from)));
    let mut out: Vec<Span> = Vec::new();
    for m in l.marks.drain(..) {
        match out.last_mut() {
            Some(p) if p.kind == m.kind && p.value == m.value && m.from <= p.to => p.to = p.to.max(m.to),
            _ => out.push(m),
        }
    }
    l.marks = out;
}

pub fn mark_name(name: &str) -> Option<i32> {
    Some(match name.to_ascii_lowercase().as_str() {
        "bold" => 1,
        "italic" => 2,
        "underline" => 3,
        "strike" | "strikethrough" => 4,
        "code" => 5,
        _ => return None,
    })
}

// ---- views ----

fn write_view_mark(w: &mut Writer, m: &Span) {
    w.i32(m.kind).opt_str(m.value.as_deref());
}

fn is_list(list: &str) -> bool {
    matches!(list, "bulletList" | "orderedList" | "taskList")
}

fn containers(l: &Line) -> Vec<String> {
    let header = || Json::parse(&l.attrs).and_then(|j| j.get("header").bool()) == Some(true);
    let item = match l.list.as_str() {
        "" => return vec![],
        "blockquote" | "callout" => return vec![l.list.clone()],
        "detailsSummary" | "detailsContent" => return vec!["details".into(), l.list.clone()],
        "table" => return vec!["table".into(), "tableRow".into(), (if header() { "tableHeader" } else { "tableCell" }).into()],
        "taskList" => "taskItem",
        _ => "listItem",
    };
    (0..=l.indent).flat_map(|_| [l.list.clone(), item.to_string()]).collect()
}

fn attr_str(l: &Line, key: &str) -> Option<String> {
    Json::parse(&l.attrs).and_then(|j| j.get(key).str().map(String::from))
}

impl Ed {
    fn write_lines(&self, w: &mut Writer) {
        let starts = self.starts();
        w.i32(self.lines.len() as i32);
        let mut n = 0;
        for (i, l) in self.lines.iter().enumerate() {
            n = if l.list == "orderedList" { n + 1 } else { 0 };
            let is_text = !matches!(l.kind.as_str(), "horizontalRule" | "taskRef" | "image" | "fileAttachment");
            let marker = match l.list.as_str() {
                "bulletList" => Some(if l.indent % 2 == 0 { "•".to_string() } else { "◦".to_string() }),
                "orderedList" => Some(format!("{n}.")),
                _ => None,
            };
            w.u32(starts[i]).u32(l.len16()).u32(starts[i]).bool(is_text).str(&l.kind).u8(l.level);
            w.put(&containers(l)).put(&marker).put(&(l.list == "taskList").then_some(l.checked)).put(&l.task_id);
            let rs = runs(l);
            w.i32(rs.len() as i32);
            for (from, len, marks) in rs {
                w.u32(from).u32(len).i32(marks.len() as i32);
                marks.iter().for_each(|m| write_view_mark(w, m));
            }
            let atoms = atoms(l);
            w.i32(atoms.len() as i32);
            for (at, kind, a) in atoms {
                w.u32(at).str(kind).str(a.get("label").str().or(a.get("title").str()).unwrap_or("")).str(&a.dump());
            }
            w.put(&Some(l.attrs.clone()).filter(|a| !a.is_empty())).put(&None::<String>);
            w.put(&(l.kind == "codeBlock").then(|| attr_str(l, "language").unwrap_or_else(|| "plain".into())));
        }
    }

    fn write_view_state(&self, w: &mut Writer) {
        w.str(&self.text()).u32(self.len());
        self.write_lines(w);
        let (a, h) = (self.sel.0.min(self.len()), self.sel.1.min(self.len()));
        w.u32(a).u32(h);
        match self.composing {
            None => w.u8(0),
            Some((f, t)) => w.u8(1).u32(f).u32(t).u32(a).u32(h),
        };
    }

    /// ViewActive: the marks at the caret (or over all of the selection) and the block there.
    fn write_active(&self, w: &mut Writer) {
        let (a, b) = self.range();
        let (l, c) = self.at(self.sel.1);
        let line = &self.lines[l];
        let (f, t) = if a == b { (c, c) } else { let s = self.starts()[l]; (a.max(s) - s, (b - s).min(line.len16())) };
        let marks: Vec<&Span> = line.marks.iter().filter(|m| m.kind < MENTION && if f == t { m.from < f && m.to >= f } else { m.from <= f && m.to >= t }).collect();
        w.i32(marks.len() as i32);
        marks.iter().for_each(|m| write_view_mark(w, m));
        let list = is_list(&line.list).then(|| line.list.clone());
        w.str(&line.kind).u8(line.level).put(&list).bool(line.list == "blockquote").bool(line.kind == "codeBlock");
    }

    fn slice(&self, lines: &[Line]) -> Vec<u8> {
        let text = lines.iter().map(|l| l.text.as_str()).collect::<Vec<_>>().join("\n");
        let html: String = lines.iter().map(|l| format!("<p>{}</p>", html_escape(&l.text))).collect();
        let mut w = Writer::new();
        w.str(&Json::obj(vec![("lines", lines_json(lines))]).dump()).str(&html).str(&text);
        w.0
    }

    /// Selected text as ClipboardData { html, text }.
    fn clip(&self) -> Vec<u8> {
        let (a, b) = self.range();
        let (l1, c1) = self.at(a);
        let (l2, c2) = self.at(b);
        let mut parts = Vec::new();
        for i in l1..=l2 {
            // The selected part of the line, its mentions and page links as they read.
            let mut l = self.lines[i].clone();
            if i == l2 {
                let n = l.len16();
                cut_line(&mut l, c2, n);
            }
            if i == l1 {
                cut_line(&mut l, 0, c1);
            }
            parts.push(plain(&l));
        }
        let html: String = parts.iter().map(|p| format!("<p>{}</p>", html_escape(p))).collect();
        let mut w = Writer::new();
        w.str(&html).str(&parts.join("\n"));
        w.0
    }

    fn pick_ranges(&self) -> Vec<(u32, u32)> {
        let starts = self.starts();
        self.picks.iter().filter(|i| **i < self.lines.len()).map(|i| (starts[*i], starts[*i] + self.lines[*i].len16())).collect()
    }

    fn take_picked(&mut self) -> Vec<Line> {
        let picked: Vec<usize> = self.picks.iter().rev().copied().filter(|i| *i < self.lines.len()).collect();
        let mut out: Vec<Line> = picked.iter().map(|i| self.lines.remove(*i)).collect();
        out.reverse();
        if self.lines.is_empty() {
            self.lines.push(Line::para(""));
        }
        self.picks.clear();
        self.caret(0);
        out
    }
}

fn html_escape(s: &str) -> String {
    s.replace('&', "&amp;").replace('<', "&lt;").replace('>', "&gt;")
}

fn slice_lines(json: &str) -> Result<Vec<Line>, EditorError> {
    let j = Json::parse(json).ok_or_else(|| EditorError::InvalidArgs("not a block slice".into()))?;
    Ok(lines_from_json(j.get("lines")))
}

// ---- the session ----

impl EditorSession {
    fn open(page: Option<Arc<LivePage>>, lines: Vec<Line>, field: String, tasks: TaskCallbacksObj) -> EditorSession {
        let lines = if lines.is_empty() { vec![Line::para("")] } else { lines };
        EditorSession { page, field, tasks, ed: Mutex::new(Ed { lines, ..Default::default() }), gone: Mutex::default() }
    }

    /// The field's lines as the page holds them now (None when the field is gone).
    fn stored(&self) -> Option<Vec<Line>> {
        let p = self.page.as_ref()?;
        p.core.with_service(|s| page_content(s, &p.page_id).and_then(|pd| pd.doc.field(&self.field).cloned()))
    }

    /// Runs `f` on the session: live sessions first take up the page's current lines; a change is
    /// an undo step (typing runs join one), written to the page, kept as a page step too and told
    /// to its listeners.
    fn edit<R>(&self, typing: bool, f: impl FnOnce(&mut Ed, &mut After) -> R) -> R {
        self.edit_with(typing, true, f)
    }

    fn edit_with<R>(&self, typing: bool, record: bool, f: impl FnOnce(&mut Ed, &mut After) -> R) -> R {
        let mut after = After::default();
        let (r, tasks_before, tasks_after, step) = {
            let mut ed = lock(&self.ed);
            if let Some(lines) = self.stored() {
                if lines != ed.lines && !lines.is_empty() {
                    ed.lines = lines;
                    ed.rev += 1;
                    ed.text_rev += 1;
                }
            }
            let join = typing && ed.typing;
            let before = ed.snap();
            let r = f(&mut ed, &mut after);
            if ed.lines.is_empty() {
                ed.lines.push(Line::para(""));
            }
            if ed.trigger().map(|s| s.from) != ed.dismissed {
                ed.dismissed = None;
            }
            let changed = ed.lines != before.lines;
            ed.rev += 1;
            if changed {
                if record && !join {
                    ed.undo.push(before.clone());
                    ed.redo.clear();
                }
                ed.text_rev += 1;
                ed.highlight = 0;
                after.changed = true;
            }
            ed.typing = typing && changed || (typing && ed.typing && !changed);
            let ids = |ls: &[Line]| ls.iter().filter_map(|l| l.task_id.clone()).collect::<BTreeSet<_>>();
            let step = (changed && record).then(|| (before.lines.clone(), ed.lines.clone(), join));
            (r, ids(&before.lines), ids(&ed.lines), step)
        };
        if after.changed {
            self.write_through();
        }
        if let (Some(p), Some((before, now, join))) = (&self.page, step) {
            p.text_step(self.step_key(), &self.field, before, now, join);
        }
        self.task_events(&after, &tasks_before, &tasks_after);
        r
    }

    fn write_through(&self) {
        let Some(p) = &self.page else { return };
        let lines = lock(&self.ed).lines.clone();
        let ok = p.core.with_service(|s| {
            let Some(f) = page_mut(s, &p.page_id).and_then(|pd| pd.doc.field_mut(&self.field)) else { return false };
            *f = lines;
            touch(s, &p.page_id);
            true
        });
        if ok {
            p.touched();
            notify(&p.core, &p.page_id);
        }
    }

    /// TaskCallbacks hear tasks this session made, and task lines removed or brought back.
    fn task_events(&self, after: &After, before: &BTreeSet<String>, now: &BTreeSet<String>) {
        let made: BTreeSet<&String> = after.created.iter().map(|(id, _, _)| id).collect();
        for (id, title, done) in &after.created {
            self.tasks.create(id, title, *done);
        }
        for id in before.difference(now) {
            let title = self.tasks.title(id).unwrap_or_default();
            lock(&self.gone).insert(id.clone(), title);
            self.tasks.delete(id);
        }
        // A task this session deleted is made again with its id (the core brings it back as it was).
        for id in now.difference(before).filter(|id| !made.contains(id)) {
            let title = lock(&self.gone).remove(id);
            match title {
                Some(title) => self.tasks.create(id, &title, false),
                None => _ = self.tasks.restore(id),
            }
        }
    }

    pub fn can_undo(&self) -> bool {
        !lock(&self.ed).undo.is_empty()
    }

    /// The session's key in its page's steps.
    pub fn step_key(&self) -> usize {
        self as *const Self as usize
    }

    pub fn is_live_on(&self, page: &LivePage) -> bool {
        self.page.as_ref().is_some_and(|p| std::ptr::eq(&**p, page))
    }

    /// After a page undo or redo: takes up the field's lines as the page holds them; the session's
    /// own steps end there (the page's history holds them).
    pub fn take_up_page(&self) {
        let Some(lines) = self.stored().filter(|l| !l.is_empty()) else { return };
        let mut ed = lock(&self.ed);
        if lines != ed.lines {
            let n = ed.len();
            ed.restore(Snap { lines, sel: (n, n) });
            (ed.undo, ed.redo, ed.typing) = (vec![], vec![], false);
            ed.rev += 1;
            ed.text_rev += 1;
        }
    }

    fn history(&self, undo: bool) -> bool {
        let mut moved = None;
        let done = self.edit_with(false, false, |ed, _| {
            let Some(s) = (if undo { ed.undo.pop() } else { ed.redo.pop() }) else { return false };
            let cur = ed.snap();
            moved = Some((cur.lines.clone(), s.lines.clone()));
            if undo { ed.redo.push(cur) } else { ed.undo.push(cur) }
            ed.restore(s);
            true
        });
        if let (Some(p), Some((from, to))) = (&self.page, moved.filter(|(f, t)| f != t)) {
            p.session_step(self.step_key(), &self.field, from, to, undo);
        }
        done
    }

    pub fn undo(&self) -> bool {
        self.history(true)
    }
    pub fn redo(&self) -> bool {
        self.history(false)
    }

    fn key(&self, chord: &str) -> bool {
        let (mods, key) = match chord.rsplit_once('+') {
            Some((m, k)) if !k.is_empty() => (m.to_ascii_lowercase(), k),
            _ => (String::new(), chord),
        };
        let (ctrl, shift) = (mods.contains("ctrl") || mods.contains("mod") || mods.contains("cmd"), mods.contains("shift"));
        match (ctrl, key) {
            (true, "z" | "Z") if shift => return self.redo(),
            (true, "z" | "Z") => return self.undo(),
            (true, "y" | "Y") => return self.redo(),
            (true, "Enter") => return self.convert_to_task(),
            (false, "ArrowUp" | "ArrowDown") if shift && mods.contains("alt") => return self.command(if key == "ArrowUp" { "moveBlockUp" } else { "moveBlockDown" }, "").unwrap_or(false),
            (false, "ArrowUp" | "ArrowDown" | "Enter" | "Tab" | "Escape") if lock(&self.ed).suggestion().is_some_and(|s| s.trigger == 1 || key == "Escape") => {
                return match key {
                    "ArrowUp" | "ArrowDown" => self.move_highlight(if key == "ArrowUp" { -1 } else { 1 }),
                    "Escape" => self.dismiss_suggestion(),
                    _ => self.pick_suggestion(),
                }
            }
            _ => {}
        }
        let typing = matches!(key, "Backspace" | "Delete");
        self.edit(typing, |ed, _| match (ctrl, key) {
            (true, "a" | "A") => {
                ed.sel = (0, ed.len());
                true
            }
            (true, k) if k.len() == 1 => match k.to_ascii_lowercase().as_str() {
                "b" => ed.toggle_mark(1, None, None),
                "i" => ed.toggle_mark(2, None, None),
                "u" => ed.toggle_mark(3, None, None),
                _ => false,
            },
            (_, "Enter") => {
                ed.enter();
                true
            }
            (_, "Backspace") => ed.backspace(),
            (_, "Delete") => ed.forward_delete(),
            (_, "Tab") => ed.next_cell(shift) || ed.indent(if shift { -1 } else { 1 }),
            (_, k @ ("Left" | "Right" | "Up" | "Down" | "Home" | "End")) => ed.move_caret(k, shift),
            (_, "Escape") => {
                let (was, h) = (ed.sel, ed.sel.1);
                ed.caret(h);
                ed.sel != was
            }
            _ => false,
        })
    }

    /// Moves the slash menu's highlight, round its items.
    fn move_highlight(&self, by: i32) -> bool {
        let mut ed = lock(&self.ed);
        let Some(s) = ed.suggestion().filter(|s| s.trigger == 1) else { return false };
        ed.highlight = (ed.highlight as i32 + by).rem_euclid(slash_items(&s.query).len() as i32) as u32;
        true
    }

    /// Picks the slash menu's highlighted item (page links and mentions are picked by the app).
    fn pick_suggestion(&self) -> bool {
        let title = {
            let ed = lock(&self.ed);
            let items = ed.suggestion().filter(|s| s.trigger == 1).map(|s| slash_items(&s.query)).unwrap_or_default();
            items.get((ed.highlight as usize).min(items.len().saturating_sub(1))).map(|i| i.0)
        };
        title.is_some_and(|t| self.command("pickSlash", &Json::obj(vec![("title", Json::s(t))]).dump()).unwrap_or(false))
    }

    /// Shuts the open suggestion while its query is typed on.
    fn dismiss_suggestion(&self) -> bool {
        let mut ed = lock(&self.ed);
        let from = ed.suggestion().map(|s| s.from);
        ed.dismissed = from.or(ed.dismissed);
        from.is_some()
    }

    fn command(&self, name: &str, args: &str) -> Result<bool, EditorError> {
        let j = if args.trim().is_empty() { Json::Obj(Default::default()) } else { Json::parse(args).ok_or_else(|| EditorError::InvalidArgs(format!("{name}: arguments are not JSON")))? };
        let need = |k: &str| j.get(k).str().map(String::from).ok_or_else(|| EditorError::InvalidArgs(format!("{name} needs \"{k}\"")));
        if name == "convertToTask" {
            return Ok(self.convert_to_task());
        }
        if name == "setImageWidth" {
            return Ok(false); // image widths are not in this plain model
        }
        let num = |k: &str| j.get(k).num().ok_or_else(|| EditorError::InvalidArgs(format!("{name} needs \"{k}\"")));
        let op: Box<dyn FnOnce(&mut Ed) -> bool> = match name {
            "toggleMark" => {
                let k = mark_name(&need("mark")?).ok_or_else(|| EditorError::InvalidArgs("unknown mark".into()))?;
                Box::new(move |ed| ed.toggle_mark(k, None, None))
            }
            "setColor" => {
                let c = need("color")?;
                Box::new(move |ed| ed.toggle_mark(7, Some(c), Some(true)))
            }
            "setHighlight" => {
                let c = j.get("color").str().map(String::from);
                Box::new(move |ed| ed.toggle_mark(8, c, Some(true)))
            }
            "setComment" => {
                let t = need("threadId")?;
                Box::new(move |ed| ed.toggle_mark(9, Some(t), Some(true)))
            }
            "editLink" | "setLink" => {
                let href = need("href")?;
                let text = j.get("text").str().map(String::from);
                Box::new(move |ed| {
                    if let Some(t) = text.filter(|t| !t.is_empty()) {
                        if ed.range().0 == ed.range().1 {
                            let a = ed.range().0;
                            ed.insert(&t);
                            ed.sel = (a, a + u16len(&t));
                        }
                    }
                    ed.toggle_mark(6, Some(href), Some(true))
                })
            }
            "unsetColor" => Box::new(|ed| ed.toggle_mark(7, None, Some(false))),
            "unsetHighlight" => Box::new(|ed| ed.toggle_mark(8, None, Some(false))),
            "unsetComment" => Box::new(|ed| ed.toggle_mark(9, None, Some(false))),
            "unsetLink" => Box::new(|ed| ed.toggle_mark(6, None, Some(false))),
            "setParagraph" | "convertToParagraph" => Box::new(|ed| {
                for i in ed.lines_in_sel() {
                    if ed.lines[i].kind == "taskRef" {
                        ed.lines[i].kind = "paragraph".into();
                        ed.lines[i].task_id = None;
                    }
                }
                ed.set_block("paragraph", 0, None)
            }),
            "setHeading" => {
                let lv = j.get("level").num().filter(|l| (1.0..=6.0).contains(l)).ok_or_else(|| EditorError::InvalidArgs("setHeading needs a level 1-6".into()))?;
                Box::new(move |ed| ed.set_block("heading", lv as u8, Some("")))
            }
            "toggleCodeBlock" => Box::new(|ed| {
                let on = ed.lines[ed.at(ed.sel.1).0].kind == "codeBlock";
                ed.set_block(if on { "paragraph" } else { "codeBlock" }, 0, Some(""))
            }),
            "indent" | "outdent" => {
                let by = if name == "indent" { 1 } else { -1 };
                Box::new(move |ed| ed.indent(by))
            }
            "toggleBulletList" => Box::new(|ed| ed.toggle_list("bulletList")),
            "toggleOrderedList" => Box::new(|ed| ed.toggle_list("orderedList")),
            "toggleTaskList" => Box::new(|ed| ed.toggle_list("taskList")),
            "toggleQuote" | "toggleBlockquote" => Box::new(|ed| ed.toggle_list("blockquote")),
            "moveBlockUp" | "moveBlockDown" => {
                let up = name == "moveBlockUp";
                Box::new(move |ed| {
                    let (l, _) = ed.at(ed.sel.1);
                    if (up && l == 0) || (!up && l + 1 >= ed.lines.len()) {
                        return false;
                    }
                    ed.move_line(l, if up { l - 1 } else { l + 1 }, !up)
                })
            }
            "setCodeLanguage" => {
                let id = need("id")?;
                Box::new(move |ed| {
                    let (l, _) = ed.at(ed.sel.1);
                    if ed.lines[l].kind != "codeBlock" {
                        return false;
                    }
                    ed.lines[l].attrs = Json::obj(vec![("language", Json::s(&id))]).dump();
                    true
                })
            }
            "insertImage" => {
                let url = need("url")?;
                let alt = j.get("name").str().unwrap_or("").to_string();
                Box::new(move |ed| ed.add_block_line("image", Json::obj(vec![("src", Json::s(&url)), ("alt", Json::s(&alt))])))
            }
            "insertFile" => {
                let url = need("url")?;
                let f = Json::obj(vec![("url", Json::s(&url)), ("name", j.get("name").clone()), ("size", j.get("size").clone()), ("mime", j.get("mime").clone())]);
                Box::new(move |ed| ed.add_block_line("fileAttachment", f))
            }
            // A slash item takes the place of the "/" and query typed for it (Image and File only
            // that: the app then asks for the file); one refused leaves them.
            "pickSlash" => {
                let title = j.get("title").str().or(j.get("id").str()).unwrap_or("").to_ascii_lowercase();
                let apply: fn(&mut Ed) -> bool = match title.as_str() {
                    "heading 1" | "heading" => |ed| ed.set_block("heading", 1, Some("")),
                    "heading 2" => |ed| ed.set_block("heading", 2, Some("")),
                    "heading 3" => |ed| ed.set_block("heading", 3, Some("")),
                    "text" | "paragraph" => |ed| ed.set_block("paragraph", 0, None),
                    "bullet list" | "bulleted list" => |ed| ed.toggle_list("bulletList"),
                    "numbered list" => |ed| ed.toggle_list("orderedList"),
                    "to-do list" | "checklist" => |ed| ed.toggle_list("taskList"),
                    "quote" => |ed| ed.toggle_list("blockquote"),
                    "code" | "code block" => |ed| ed.set_block("codeBlock", 0, Some("")),
                    "divider" => |ed| ed.add_block_line("horizontalRule", Json::Null),
                    "table" => |ed| ed.insert_table(3, 3, true),
                    "callout" => |ed| ed.toggle_list("callout"),
                    "toggle" => |ed| ed.add_toggle(),
                    "image" | "file" => |_| true,
                    _ => return Ok(false),
                };
                Box::new(move |ed| {
                    let typed = ed.snap();
                    ed.take_trigger(1);
                    apply(ed) || {
                        ed.restore(typed);
                        false
                    }
                })
            }
            "pickPage" | "pickMention" => {
                let id = need("id")?;
                let (trigger, kind, attrs) = if name == "pickPage" {
                    let title = self.page.as_ref().and_then(|p| p.core.with_service(|s| s.notes.page(&id).map(|pg| pg.title.clone())));
                    (2, PAGE_LINK, vec![("pageId", Json::s(&id)), ("title", title.map(|t| Json::s(&t)).unwrap_or_default())])
                } else {
                    // The one mentioned hears of it, as a comment's mention tells them.
                    if let Some(p) = &self.page {
                        p.core.with_service(|s| {
                            let (title, ws) = (s.notes.page(&p.page_id).map(|pg| pg.title.clone()).unwrap_or_default(), s.notes.ws_of(TrashKind::Page, &p.page_id));
                            crate::comments::tell_on_page(s, &id, &p.user, "mention", &format!("mentioned you in “{title}”"), "", &p.page_id, &ws);
                        });
                    }
                    (3, MENTION, vec![("id", Json::s(&id)), ("label", Json::s(j.get("title").str().unwrap_or("")))])
                };
                let value = Json::obj(attrs).dump();
                Box::new(move |ed| ed.put_atom(trigger, kind, value))
            }
            "insertTable" => {
                let n = |k: &str| j.get(k).num().unwrap_or(3.0).max(0.0) as usize;
                let (rows, cols, header) = (n("rows"), n("cols"), j.get("header").bool().unwrap_or(true));
                Box::new(move |ed| ed.insert_table(rows, cols, header))
            }
            "addRowBefore" | "addRowAfter" => {
                let after = name == "addRowAfter";
                Box::new(move |ed| {
                    ed.with_table(|rows, (r, i), _| {
                        let at = if after { table::extent(rows, (r, i)).2 + 1 } else { r };
                        table::add_row(rows, at);
                        Some((r + !after as usize, i))
                    })
                })
            }
            "addColumnBefore" | "addColumnAfter" => {
                let after = name == "addColumnAfter";
                Box::new(move |ed| {
                    ed.with_table(|rows, (r, i), _| {
                        let (_, left, _, right) = table::extent(rows, (r, i));
                        table::add_column(rows, if after { right + 1 } else { left });
                        Some((r, i + !after as usize))
                    })
                })
            }
            "deleteRow" => Box::new(|ed| {
                ed.with_table(|rows, at, _| {
                    table::delete_row(rows, at.0);
                    Some(at)
                })
            }),
            "deleteColumn" => Box::new(|ed| {
                ed.with_table(|rows, at, _| {
                    table::delete_column(rows, table::extent(rows, at).1);
                    Some(at)
                })
            }),
            "deleteTable" => Box::new(|ed| {
                ed.with_table(|rows, _, _| {
                    rows.clear();
                    Some((0, 0))
                })
            }),
            // The cells given (grid rows r1..=r2, columns c1..=c2), else those from the anchor's
            // to the head's; mergeRight and mergeDown take the caret's cell and the next one.
            "mergeCells" | "mergeRight" | "mergeDown" => {
                let given = ["r1", "c1", "r2", "c2"].map(|k| j.get(k).num().map(|n| n.max(0.0) as usize));
                let (right, down) = (name == "mergeRight", name == "mergeDown");
                Box::new(move |ed| {
                    ed.with_table(|rows, head, anchor| {
                        let (t, l, b, r) = table::extent(rows, head);
                        let cells = match (given, anchor) {
                            ([Some(r1), Some(c1), Some(r2), Some(c2)], _) => (r1, c1, r2, c2),
                            _ if right || down => (t, l, b + down as usize, r + right as usize),
                            (_, Some(a)) => {
                                let x = table::extent(rows, a);
                                (t.min(x.0), l.min(x.1), b.max(x.2), r.max(x.3))
                            }
                            _ => return None,
                        };
                        table::merge(rows, cells)
                    })
                })
            }
            "splitCell" => Box::new(|ed| ed.with_table(|rows, at, _| table::split(rows, at).then_some(at))),
            "toggleHeaderRow" => Box::new(|ed| {
                ed.with_table(|rows, at, _| {
                    table::toggle_header(rows);
                    Some(at)
                })
            }),
            "setColumnWidth" => {
                let (col, w) = (num("col")? as usize, num("width")?);
                Box::new(move |ed| ed.with_table(|rows, at, _| table::set_width(rows, col, w).then_some(at)))
            }
            _ => return Err(EditorError::UnknownCommand(name.to_string())),
        };
        Ok(self.edit(false, |ed, _| op(ed)))
    }

    /// The caret's line (or the selected lines) become task lines: the app's TaskCallbacks make
    /// each task.
    fn convert_to_task(&self) -> bool {
        let wanted: Vec<(usize, String, bool)> = {
            let ed = lock(&self.ed);
            ed.lines_in_sel().filter(|i| ed.lines[*i].kind != "taskRef" && ed.lines[*i].kind != "horizontalRule").map(|i| (i, plain(&ed.lines[i]), ed.lines[i].checked)).collect()
        };
        let ids: Vec<Option<String>> = wanted.iter().map(|_| self.tasks.new_id()).collect();
        self.edit(false, |ed, after| {
            let mut any = false;
            for ((i, title, done), id) in wanted.into_iter().zip(ids) {
                let Some(id) = id else { continue };
                if i >= ed.lines.len() {
                    continue;
                }
                let l = &mut ed.lines[i];
                *l = Line { kind: "taskRef".into(), task_id: Some(id.clone()), indent: l.indent, ..Default::default() };
                after.created.push((id, title, done));
                any = true;
            }
            any
        })
    }
}

// ---- exports ----

object_exports!(uniffi_nv_core_fn_clone_editorsession, uniffi_nv_core_fn_free_editorsession, EditorSession);

export_err!(EditorError, fn uniffi_nv_core_fn_constructor_editorsession_open(update: RustBuffer, field: RustBuffer, tasks: u64) -> u64 {
    let (doc, field, tasks) = (arg_bytes(update), arg_str(field), task_callbacks_in(tasks));
    let doc = decode_doc(&doc).ok_or_else(|| EditorError::InvalidPage("not a page document".into()))?;
    let lines = doc.field(&field).cloned().ok_or_else(|| EditorError::NoSuchBox(field.clone()))?;
    Ok(obj_out(Arc::new(EditorSession::open(None, lines, field, tasks))))
});

export_err!(EditorError, fn uniffi_nv_core_fn_constructor_editorsession_open_live(page: u64, field: RustBuffer, tasks: u64) -> u64 {
    let (page, field, tasks) = (obj_in::<LivePage>(page), arg_str(field), task_callbacks_in(tasks));
    page.live().map_err(|_| EditorError::InvalidPage("the page is closed".into()))?;
    let lines = page.core.with_service(|s| page_content(s, &page.page_id).and_then(|p| p.doc.field(&field).cloned()));
    let lines = lines.ok_or_else(|| EditorError::NoSuchBox(field.clone()))?;
    let s = Arc::new(EditorSession::open(Some(page.clone()), lines, field, tasks));
    let mut open = lock(&page.sessions);
    open.retain(|w| w.strong_count() > 0);
    open.push(Arc::downgrade(&s));
    Ok(obj_out(s))
});

macro_rules! ed_read {
    ($name:ident, $ret:ty, |$ed:ident| $body:expr) => {
        export!(fn $name(s: &EditorSession) -> $ret {
            let $ed = &*lock(&s.ed);
            Ok($body)
        });
    };
}

export!(fn uniffi_nv_core_fn_method_editorsession_insert_text(s: &EditorSession, text: RustBuffer) -> () {
    let text = arg_str(text);
    s.edit(!text.contains('\n'), |ed, _| {
        ed.composing = None;
        ed.insert(&text)
    });
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_editorsession_key(s: &EditorSession, chord: RustBuffer) -> i8 {
    Ok(s.key(&arg_str(chord)) as i8)
});

export_err!(EditorError, fn uniffi_nv_core_fn_method_editorsession_command(s: &EditorSession, name: RustBuffer, args: RustBuffer) -> i8 {
    Ok(s.command(&arg_str(name), &arg_str(args))? as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_copy(s: &EditorSession) -> RustBuffer {
    Ok(RustBuffer::from_vec(lock(&s.ed).clip()))
});

export!(fn uniffi_nv_core_fn_method_editorsession_cut(s: &EditorSession) -> RustBuffer {
    Ok(RustBuffer::from_vec(s.edit(false, |ed, _| {
        let c = ed.clip();
        let (a, b) = ed.range();
        ed.delete(a, b);
        c
    })))
});

export!(fn uniffi_nv_core_fn_method_editorsession_paste(s: &EditorSession, html: RustBuffer, text: RustBuffer) -> i8 {
    let (_html, text) = (arg_str(html), arg_str(text).replace("\r\n", "\n"));
    Ok(s.edit(false, |ed, _| {
        if text.is_empty() {
            return false;
        }
        ed.insert(&text);
        true
    }) as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_undo(s: &EditorSession) -> i8 {
    Ok(s.undo() as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_redo(s: &EditorSession) -> i8 {
    Ok(s.redo() as i8)
});

ed_read!(uniffi_nv_core_fn_method_editorsession_can_undo, i8, |ed| !ed.undo.is_empty() as i8);
ed_read!(uniffi_nv_core_fn_method_editorsession_can_redo, i8, |ed| !ed.redo.is_empty() as i8);

export!(fn uniffi_nv_core_fn_method_editorsession_set_composition(s: &EditorSession, text: RustBuffer, sel_start: u32, sel_end: u32) -> () {
    let text = arg_str(text);
    s.edit(true, |ed, _| {
        if let Some((f, t)) = ed.composing {
            ed.sel = (f, t);
        }
        let from = ed.range().0;
        ed.insert(&text);
        let n = u16len(&text);
        ed.composing = (n > 0).then_some((from, from + n));
        ed.sel = (from + sel_start.min(n), from + sel_end.min(n));
    });
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_editorsession_move_suggestion_highlight(s: &EditorSession, delta: i32) -> i8 {
    Ok(s.move_highlight(delta) as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_suggestion(s: &EditorSession) -> i8 {
    Ok(s.pick_suggestion() as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_dismiss_suggestion(s: &EditorSession) -> i8 {
    Ok(s.dismiss_suggestion() as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_finish_composition(s: &EditorSession) -> () {
    let mut ed = lock(&s.ed);
    if let Some((_, t)) = ed.composing.take() {
        ed.caret(t);
    }
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_editorsession_cancel_composition(s: &EditorSession) -> () {
    s.edit(true, |ed, _| {
        if let Some((f, t)) = ed.composing.take() {
            ed.delete(f, t);
        }
    });
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_editorsession_set_view_selection(s: &EditorSession, anchor: u32, head: u32) -> () {
    let mut ed = lock(&s.ed);
    let n = ed.len();
    ed.sel = (anchor.min(n), head.min(n));
    ed.typing = false;
    Ok(())
});

ed_read!(uniffi_nv_core_fn_method_editorsession_view_selection, RustBuffer, |ed| RustBuffer::from_vec({ let mut w = Writer::new(); w.u32(ed.sel.0.min(ed.len())).u32(ed.sel.1.min(ed.len())); w.0 }));

export!(fn uniffi_nv_core_fn_method_editorsession_view_state(s: &EditorSession) -> RustBuffer {
    let mut w = Writer::new();
    s.edit(false, |ed, _| ed.write_view_state(&mut w));
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_editorsession_view_render(s: &EditorSession) -> RustBuffer {
    let mut w = Writer::new();
    s.edit(false, |ed, _| {
        w.u64(ed.rev).u64(ed.text_rev);
        ed.write_view_state(&mut w);
        ed.write_suggestion(&mut w);
        w.u8(0).i32(0).bool(!ed.undo.is_empty()).bool(!ed.redo.is_empty());
        ed.write_active(&mut w);
    });
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_editorsession_state(s: &EditorSession) -> RustBuffer {
    let ed = lock(&s.ed);
    let mut w = Writer::new();
    let doc = blocks(&ed.lines).iter().map(block_json).collect();
    w.str(&Json::obj(vec![("type", Json::s("doc")), ("content", Json::Arr(doc))]).dump());
    w.i32(1).u32(ed.sel.0).u32(ed.sel.1);
    w.u8(0);
    ed.write_suggestion(&mut w);
    match ed.composing {
        None => w.u8(0),
        Some((f, t)) => w.u8(1).u32(f).u32(t),
    };
    w.i32(0).bool(!ed.undo.is_empty()).bool(!ed.redo.is_empty());
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_editorsession_replace_view_range(s: &EditorSession, from: u32, to: u32, text: RustBuffer) -> i8 {
    let text = arg_str(text);
    Ok(s.edit(false, |ed, _| {
        if from > to || to > ed.len() {
            return false;
        }
        ed.sel = (from, to);
        ed.insert(&text);
        true
    }) as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_block_extent(s: &EditorSession, offset: u32) -> RustBuffer {
    let ed = lock(&s.ed);
    let (l, _) = ed.at(offset);
    let start = ed.off(l, 0);
    Ok(RustBuffer::from_vec({ let mut w = Writer::new(); w.u32(start).u32(start + ed.lines[l].len16()); w.0 }))
});

export!(fn uniffi_nv_core_fn_method_editorsession_take_block(s: &EditorSession, offset: u32) -> RustBuffer {
    Ok(RustBuffer::from_vec(s.edit(false, |ed, _| {
        let (l, _) = ed.at(offset);
        let line = ed.lines.remove(l);
        ed.caret(if l > 0 { ed.off(l - 1, 0).min(ed.len()) } else { 0 });
        [&[1u8][..], &ed.slice(&[line])].concat() // Some(BlockSlice)
    })))
});

fn read_slice(rb: RustBuffer) -> (String, String, String) {
    let mut r = crate::ffi::read_buf(rb);
    (r.string(), r.string(), r.string())
}

export_err!(EditorError, fn uniffi_nv_core_fn_method_editorsession_insert_block_at(s: &EditorSession, offset: u32, slice: RustBuffer, after: i8) -> i8 {
    let lines = slice_lines(&read_slice(slice).0)?;
    Ok(s.edit(false, |ed, _| {
        if lines.is_empty() {
            return false;
        }
        let (l, _) = ed.at(offset);
        let at = l + (after != 0) as usize;
        let n = lines.len();
        ed.lines.splice(at..at, lines);
        let off = ed.off(at + n - 1, 0);
        ed.caret(off);
        true
    }) as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_move_block(s: &EditorSession, from: u32, to: u32, after: i8) -> i8 {
    Ok(s.edit(false, |ed, _| {
        let (f, t) = (ed.at(from).0, ed.at(to).0);
        ed.move_line(f, t, after != 0)
    }) as i8)
});

ed_read!(uniffi_nv_core_fn_method_editorsession_line_drop_rows, RustBuffer, |ed| {
    let _ = 0;
    let starts = ed.starts();
    let mut w = Writer::new();
    w.i32(ed.lines.len() as i32);
    for (i, l) in ed.lines.iter().enumerate() {
        w.u32(starts[i]).u32(starts[i] + l.len16()).put(&containers(l));
    }
    crate::ffi::ret_buf(w)
});

/// Where a line dropped between `above` and `below` may sit: as the line above does, as the line
/// below does, or at the top level.
fn drop_spots(ed: &Ed, above: Option<u32>, below: Option<u32>) -> Vec<(Vec<String>, String)> {
    let mut spots: Vec<(Vec<String>, String)> = vec![(vec![], String::new())];
    for off in [above, below].into_iter().flatten() {
        let l = &ed.lines[ed.at(off).0];
        let c = containers(l);
        if !spots.iter().any(|(x, _)| *x == c) {
            spots.push((c, l.list.clone()));
        }
    }
    spots
}

export!(fn uniffi_nv_core_fn_method_editorsession_line_drop_spots(s: &EditorSession, from: u32, above: RustBuffer, below: RustBuffer) -> RustBuffer {
    let (_from, above, below): (u32, Option<u32>, Option<u32>) = (from, arg(above), arg(below));
    let ed = lock(&s.ed);
    let spots = drop_spots(&ed, above, below);
    let mut w = Writer::new();
    w.i32(spots.len() as i32);
    for (c, list) in spots {
        w.put(&c).bool(false).put(&(!list.is_empty()).then_some(list));
    }
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_editorsession_line_drop(s: &EditorSession, from: u32, above: RustBuffer, below: RustBuffer, spot: u32) -> i8 {
    let (above, below): (Option<u32>, Option<u32>) = (arg(above), arg(below));
    Ok(s.edit(false, |ed, _| {
        let spots = drop_spots(ed, above, below);
        let Some((_, list)) = spots.get(spot as usize).cloned() else { return false };
        let f = ed.at(from).0;
        let moved = match (above, below) {
            (Some(a), _) => ed.move_line(f, ed.at(a).0, true) || ed.at(a).0 == f,
            (None, Some(b)) => ed.move_line(f, ed.at(b).0, false) || ed.at(b).0 == f,
            _ => false,
        };
        let at = ed.at(ed.sel.1).0;
        if moved {
            ed.lines[at].list = list;
        }
        moved
    }) as i8)
});

// ---- picks (whole lines) ----

export!(fn uniffi_nv_core_fn_method_editorsession_pick_add(s: &EditorSession, from: u32, to: u32) -> i8 {
    let mut ed = lock(&s.ed);
    let (a, b) = (ed.at(from.min(to)).0, ed.at(from.max(to)).0);
    let n = ed.picks.len();
    ed.picks.extend(a..=b);
    Ok((ed.picks.len() != n) as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_clear(s: &EditorSession, collapse: i8) -> () {
    let mut ed = lock(&s.ed);
    ed.picks.clear();
    if collapse != 0 {
        let h = ed.sel.1;
        ed.caret(h);
    }
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_click(s: &EditorSession, offset: u32) -> () {
    let mut ed = lock(&s.ed);
    let l = ed.at(offset).0;
    ed.picks = BTreeSet::from([l]);
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_toggle_line(s: &EditorSession, offset: u32) -> i8 {
    let mut ed = lock(&s.ed);
    let l = ed.at(offset).0;
    if !ed.picks.remove(&l) {
        ed.picks.insert(l);
    }
    Ok(1)
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_commit_selection(s: &EditorSession) -> i8 {
    let mut ed = lock(&s.ed);
    let (a, b) = ed.range();
    if a == b {
        return Ok(0);
    }
    let lines: Vec<usize> = ed.lines_in_sel().collect();
    ed.picks.extend(lines);
    ed.caret(b);
    Ok(1)
});

ed_read!(uniffi_nv_core_fn_method_editorsession_pick_count, u32, |ed| ed.picks.len() as u32);

fn write_ranges(r: &[(u32, u32)]) -> RustBuffer {
    let mut w = Writer::new();
    w.i32(r.len() as i32);
    r.iter().for_each(|(a, b)| {
        w.u32(*a).u32(*b);
    });
    crate::ffi::ret_buf(w)
}

ed_read!(uniffi_nv_core_fn_method_editorsession_picks, RustBuffer, |ed| write_ranges(&ed.pick_ranges()));

export!(fn uniffi_nv_core_fn_method_editorsession_pick_hit(s: &EditorSession, offset: u32) -> RustBuffer {
    let ed = lock(&s.ed);
    let l = ed.at(offset).0;
    let (a, b) = ed.range();
    let tag = if ed.picks.contains(&l) { 2 } else if a != b && a <= offset && offset <= b { 3 } else { 1 };
    Ok(RustBuffer::from_vec({ let mut w = Writer::new(); w.i32(tag); w.0 }))
});

fn picked_clip(ed: &Ed) -> Vec<u8> {
    let lines: Vec<Line> = ed.picks.iter().filter_map(|i| ed.lines.get(*i).cloned()).collect();
    let text = lines.iter().map(|l| l.text.as_str()).collect::<Vec<_>>().join("\n");
    let html: String = lines.iter().map(|l| format!("<p>{}</p>", html_escape(&l.text))).collect();
    { let mut w = Writer::new(); w.str(&html).str(&text); w.0 }
}

export!(fn uniffi_nv_core_fn_method_editorsession_pick_copy(s: &EditorSession) -> RustBuffer {
    Ok(RustBuffer::from_vec(picked_clip(&lock(&s.ed))))
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_cut(s: &EditorSession) -> RustBuffer {
    Ok(RustBuffer::from_vec(s.edit(false, |ed, _| {
        let c = picked_clip(ed);
        ed.take_picked();
        c
    })))
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_delete(s: &EditorSession) -> i8 {
    Ok(s.edit(false, |ed, _| !ed.take_picked().is_empty()) as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_take_picks(s: &EditorSession) -> RustBuffer {
    Ok(RustBuffer::from_vec(s.edit(false, |ed, _| {
        let lines = ed.take_picked();
        if lines.is_empty() { vec![0] } else { [&[1u8][..], &ed.slice(&lines)].concat() } // Option<BlockSlice>
    })))
});

fn pick_indent(s: &EditorSession, by: i32) -> i8 {
    s.edit(false, |ed, _| {
        let mut done = false;
        for i in ed.picks.clone() {
            let last = ed.lines.len() - 1;
            let l = &mut ed.lines[i.min(last)];
            if is_list(&l.list) {
                let n = (l.indent as i32 + by).clamp(0, 8) as u8;
                done |= n != l.indent;
                l.indent = n;
            }
        }
        done
    }) as i8
}

export!(fn uniffi_nv_core_fn_method_editorsession_pick_indent(s: &EditorSession) -> i8 {
    Ok(pick_indent(s, 1))
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_outdent(s: &EditorSession) -> i8 {
    Ok(pick_indent(s, -1))
});

/// Moves the picked lines as a group to before/after line `to` (None = one line up or down).
fn pick_move(ed: &mut Ed, to: Option<(usize, bool)>, up: bool) -> bool {
    let picked: Vec<usize> = ed.picks.iter().copied().filter(|i| *i < ed.lines.len()).collect();
    let (Some(&first), Some(&last)) = (picked.first(), picked.last()) else { return false };
    let (target, after) = match to {
        Some(t) => t,
        None if up && first > 0 => (first - 1, false),
        None if !up && last + 1 < ed.lines.len() => (last + 1, true),
        None => return false,
    };
    if picked.contains(&target) {
        return false;
    }
    let moved: Vec<Line> = picked.iter().map(|i| ed.lines[*i].clone()).collect();
    let before = picked.iter().filter(|i| **i < target).count();
    for i in picked.iter().rev() {
        ed.lines.remove(*i);
    }
    let at = target - before + after as usize;
    let n = moved.len();
    ed.lines.splice(at..at, moved);
    ed.picks = (at..at + n).collect();
    true
}

export!(fn uniffi_nv_core_fn_method_editorsession_pick_move(s: &EditorSession, up: i8) -> i8 {
    Ok(s.edit(false, |ed, _| pick_move(ed, None, up != 0)) as i8)
});

export!(fn uniffi_nv_core_fn_method_editorsession_pick_move_to(s: &EditorSession, to: u32, after: i8) -> i8 {
    Ok(s.edit(false, |ed, _| {
        let t = ed.at(to).0;
        pick_move(ed, Some((t, after != 0)), false)
    }) as i8)
});

// ---- tables and code ----

// TableState (none outside a table): a header row, cells from the anchor's to the head's to
// merge, a merged cell to split.
ed_read!(uniffi_nv_core_fn_method_editorsession_table_state, RustBuffer, |ed| {
    let state = ed.table().map(|(span, rows, at)| {
        let (head, anchor) = (ed.cell_of(&span, &at, ed.sel.1), ed.cell_of(&span, &at, ed.sel.0));
        let (r, i) = head.unwrap_or_default();
        (rows[0].iter().all(|c| c.header), anchor.is_some_and(|a| Some(a) != head), rows[r][i].colspan * rows[r][i].rowspan > 1)
    });
    ret(&state)
});

ed_read!(uniffi_nv_core_fn_method_editorsession_column_widths, RustBuffer, |ed| ret(&ed.table().map(|(_, rows, _)| table::widths(&rows))));

ed_read!(uniffi_nv_core_fn_method_editorsession_code_language, RustBuffer, |ed| {
    let l = &ed.lines[ed.at(ed.sel.1).0];
    ret_str(&if l.kind == "codeBlock" { attr_str(l, "language").unwrap_or_else(|| "plain".into()) } else { String::new() })
});

export!(fn uniffi_nv_core_fn_method_editorsession_code_languages(s: &EditorSession) -> RustBuffer {
    let _ = s;
    let list: Vec<(String, String)> = LANGS.iter().map(|(a, b)| (a.to_string(), b.to_string())).collect();
    Ok(ret(&list))
});

export_err!(EditorError, fn uniffi_nv_core_fn_func_merge_block_slices(slices: RustBuffer) -> RustBuffer {
    let mut r = crate::ffi::read_buf(slices);
    let mut lines = Vec::new();
    for _ in 0..r.i32().max(0) {
        let (json, _html, _text) = (r.string(), r.string(), r.string());
        lines.extend(slice_lines(&json)?);
    }
    Ok(RustBuffer::from_vec(Ed::default().slice(&lines)))
});

// The line-drop helpers: plain geometry over the rows the view measured.

export!(fn uniffi_nv_core_fn_func_line_drop_gutter() -> f64 {
    Ok(LINE_DROP_GUTTER)
});

pub const LINE_DROP_GUTTER: f64 = 24.0;

// The gap (above row, below row) nearest to y, rows given by their tops and bottoms.
export!(fn uniffi_nv_core_fn_func_line_drop_gap(tops: RustBuffer, bottoms: RustBuffer, y: f64) -> RustBuffer {
    let (tops, bottoms): (Vec<f64>, Vec<f64>) = (arg(tops), arg(bottoms));
    let n = tops.len().min(bottoms.len());
    let mut w = Writer::new();
    if n == 0 || !y.is_finite() {
        w.u8(0);
        return Ok(crate::ffi::ret_buf(w));
    }
    // gap k lies between row k-1 and row k (0 = above the first row, n = below the last)
    let at = |k: usize| if k == 0 { tops[0] } else if k == n { bottoms[n - 1] } else { (bottoms[k - 1] + tops[k]) / 2.0 };
    let k = (0..=n).min_by(|a, b| (at(*a) - y).abs().total_cmp(&(at(*b) - y).abs())).unwrap_or(0);
    w.u8(1).u32(k.saturating_sub(1) as u32).u32(k.min(n - 1) as u32);
    Ok(crate::ffi::ret_buf(w))
});

// The spot whose x is nearest to x; None when x is within the gutter of the hovered spot.
export!(fn uniffi_nv_core_fn_func_line_drop_pick(xs: RustBuffer, hovered_x: f64, x: f64) -> RustBuffer {
    let xs: Vec<f64> = arg(xs);
    let best = (0..xs.len()).min_by(|a, b| (xs[*a] - x).abs().total_cmp(&(xs[*b] - x).abs()));
    let best = best.filter(|_| (x - hovered_x).abs() >= LINE_DROP_GUTTER / 2.0 || xs.len() == 1);
    Ok(ret(&best.map(|i| i as u32)))
});

