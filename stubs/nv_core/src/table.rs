// Tables of the box editor. A table is a run of lines whose `list` is "table", each a block of one
// cell, its `attrs` naming the cell: {"r": row, "c": cell in the row, "colspan", "rowspan",
// "header", "colwidth" (the widths of the cell's columns, as the app's document has them)}; a
// cell's lines follow one another. Commands take the run apart into rows of cells, change them and
// write them back; the grid column of a cell skips the columns a cell above spans into.

use crate::json::Json;
use crate::pages::{block, line_block, plain, Block, Line};
use std::collections::BTreeSet;

#[derive(Clone)]
pub struct Cell {
    pub lines: Vec<Line>,
    pub colspan: usize,
    pub rowspan: usize,
    pub header: bool,
    /// The width of each of the cell's columns (0: not set).
    pub colwidth: Vec<f64>,
}

impl Cell {
    pub fn empty(header: bool) -> Cell {
        Cell { lines: vec![Line::para("")], colspan: 1, rowspan: 1, header, colwidth: vec![] }
    }
}

pub type Rows = Vec<Vec<Cell>>;

/// A table's rows, with the (row, cell) of each of its lines.
pub fn rows(lines: &[Line]) -> (Rows, Vec<(usize, usize)>) {
    let (mut rows, mut at): (Rows, Vec<(usize, usize)>) = (vec![], vec![]);
    let mut last = None;
    for l in lines {
        let a = Json::parse(&l.attrs).unwrap_or_default();
        let key = (a.get("r").num(), a.get("c").num());
        if last != Some(key) {
            if last.map(|k: (Option<f64>, Option<f64>)| k.0) != Some(key.0) {
                rows.push(vec![]);
            }
            let n = |k: &str| a.get(k).num().unwrap_or(1.0).max(1.0) as usize;
            let colwidth = a.get("colwidth").arr().iter().map(|w| w.num().unwrap_or(0.0)).collect();
            let cell = Cell { lines: vec![], colspan: n("colspan"), rowspan: n("rowspan"), header: a.get("header").bool() == Some(true), colwidth };
            rows.last_mut().unwrap().push(cell);
        }
        last = Some(key);
        let (r, row) = (rows.len() - 1, rows.last_mut().unwrap());
        row.last_mut().unwrap().lines.push(l.clone());
        at.push((r, row.len() - 1));
    }
    (rows, at)
}

/// A cell's attributes as the app's document has them.
fn attrs(c: &Cell) -> Vec<(&'static str, Json)> {
    let widths = c.colwidth.iter().any(|w| *w > 0.0).then(|| Json::Arr(c.colwidth.iter().map(|w| Json::Num(*w)).collect()));
    vec![("colspan", Json::Num(c.colspan as f64)), ("rowspan", Json::Num(c.rowspan as f64)), ("colwidth", widths.unwrap_or_default())]
}

/// The rows as the table's lines.
pub fn lines(rows: &Rows) -> Vec<Line> {
    let mut out = Vec::new();
    for (r, row) in rows.iter().enumerate() {
        for (c, cell) in row.iter().enumerate() {
            let mut a = attrs(cell);
            a.extend([("r", Json::Num(r as f64)), ("c", Json::Num(c as f64)), ("header", Json::Bool(cell.header))]);
            let a = Json::obj(a).dump();
            out.extend(cell.lines.iter().map(|l| Line { list: "table".into(), indent: 0, attrs: a.clone(), ..l.clone() }));
        }
    }
    out
}

/// The grid column of each cell, row by row.
pub fn cols(rows: &Rows) -> Vec<Vec<usize>> {
    let mut taken = BTreeSet::new();
    let mut out = Vec::new();
    for (r, row) in rows.iter().enumerate() {
        let (mut c, mut at) = (0, Vec::new());
        for cell in row {
            while taken.contains(&(r, c)) {
                c += 1;
            }
            taken.extend((r..r + cell.rowspan).flat_map(|rr| (c..c + cell.colspan).map(move |cc| (rr, cc))));
            at.push(c);
            c += cell.colspan;
        }
        out.push(at);
    }
    out
}

fn width(rows: &Rows, cols: &[Vec<usize>]) -> usize {
    rows.iter().zip(cols).flat_map(|(row, cs)| row.iter().zip(cs).map(|(c, at)| at + c.colspan)).max().unwrap_or(0)
}

/// The grid rows and columns a cell covers: (top, left, bottom, right).
pub fn extent(rows: &Rows, (r, i): (usize, usize)) -> (usize, usize, usize, usize) {
    let (c, cell) = (cols(rows)[r][i], &rows[r][i]);
    (r, c, r + cell.rowspan - 1, c + cell.colspan - 1)
}

/// The table as the document's block: rows of cells (tableHeader in a header row) holding their
/// lines' blocks.
pub fn as_block(lines: &[Line]) -> Block<'_> {
    let (rows, at) = rows(lines);
    let kids = rows.iter().enumerate().map(|(r, row)| {
        let cells = row.iter().enumerate().map(|(i, c)| {
            let mine = lines.iter().zip(&at).filter(|(_, p)| **p == (r, i)).map(|(l, _)| line_block(l)).collect();
            block(if c.header { "tableHeader" } else { "tableCell" }, attrs(c), None, mine)
        });
        block("tableRow", vec![], None, cells.collect())
    });
    block("table", vec![], None, kids.collect())
}

/// The table at the start of `lines` as Markdown rows, a rule under the first.
pub fn markdown(lines: &[Line]) -> String {
    let n = lines.iter().take_while(|l| l.list == "table").count();
    let rows = rows(&lines[..n]).0;
    let mut out = Vec::new();
    for (r, row) in rows.iter().enumerate() {
        let cells: Vec<String> = row.iter().map(|c| c.lines.iter().map(plain).collect::<Vec<_>>().join(" ")).collect();
        out.push(format!("| {} |", cells.join(" | ")));
        if r == 0 {
            out.push(format!("|{}", " --- |".repeat(width(&rows, &cols(&rows)))));
        }
    }
    out.join("\n")
}

/// Puts an empty row at `at`; cells spanning across that place grow into it instead.
pub fn add_row(rows: &mut Rows, at: usize) {
    let cols = cols(rows);
    let mut open = vec![true; width(rows, &cols)];
    for (r, row) in rows.iter_mut().enumerate() {
        for (i, cell) in row.iter_mut().enumerate().filter(|(_, c)| r < at && r + c.rowspan > at) {
            cell.rowspan += 1;
            open[cols[r][i]..cols[r][i] + cell.colspan].iter_mut().for_each(|o| *o = false);
        }
    }
    rows.insert(at, open.iter().filter(|o| **o).map(|_| Cell::empty(false)).collect());
}

/// Puts an empty column at grid column `at`; cells spanning across it grow instead.
pub fn add_column(rows: &mut Rows, at: usize) {
    let cols = cols(rows);
    let mut skip = BTreeSet::new();
    for (r, row) in rows.iter_mut().enumerate() {
        for (i, cell) in row.iter_mut().enumerate() {
            if cols[r][i] < at && at < cols[r][i] + cell.colspan {
                cell.colspan += 1;
                if !cell.colwidth.is_empty() {
                    cell.colwidth.insert((at - cols[r][i]).min(cell.colwidth.len()), 0.0);
                }
                skip.extend(r..r + cell.rowspan);
            }
        }
    }
    for (r, row) in rows.iter_mut().enumerate().filter(|(r, _)| !skip.contains(r)) {
        let header = row.first().is_some_and(|c| c.header);
        row.insert(cols[r].iter().filter(|c| **c < at).count(), Cell::empty(header));
    }
}

/// Takes out row `at`; cells spanning into it from above shrink, and its cells spanning below it
/// move down into the next row.
pub fn delete_row(rows: &mut Rows, at: usize) {
    let cols = cols(rows);
    for (r, row) in rows.iter_mut().enumerate().take(at) {
        row.iter_mut().filter(|c| r + c.rowspan > at).for_each(|c| c.rowspan -= 1);
    }
    let gone = rows.remove(at);
    if let Some(next) = cols.get(at + 1) {
        for (cell, c) in gone.into_iter().zip(&cols[at]).filter(|(cell, _)| cell.rowspan > 1).rev() {
            rows[at].insert(next.iter().filter(|x| *x < c).count(), Cell { rowspan: cell.rowspan - 1, ..cell });
        }
    }
}

/// Takes out grid column `at`; cells spanning across it shrink.
pub fn delete_column(rows: &mut Rows, at: usize) {
    let cols = cols(rows);
    for (row, cs) in rows.iter_mut().zip(cols) {
        let mut cs = cs.into_iter();
        row.retain_mut(|cell| {
            let c = cs.next().unwrap_or(0);
            if c <= at && at < c + cell.colspan {
                if at - c < cell.colwidth.len() {
                    cell.colwidth.remove(at - c);
                }
                cell.colspan -= 1;
            }
            cell.colspan > 0
        });
    }
}

/// Merges the cells in grid rows r1..=r2 and columns c1..=c2 into the first, which keeps their
/// text: its (row, cell), or None unless that takes two cells or more and none reaches out of it.
pub fn merge(rows: &mut Rows, (r1, c1, r2, c2): (usize, usize, usize, usize)) -> Option<(usize, usize)> {
    let cols = cols(rows);
    let mut inside = Vec::new();
    for (r, row) in rows.iter().enumerate() {
        for (i, cell) in row.iter().enumerate() {
            let (c, r9, c9) = (cols[r][i], r + cell.rowspan - 1, cols[r][i] + cell.colspan - 1);
            let within = r >= r1 && r9 <= r2 && c >= c1 && c9 <= c2;
            if !within && r <= r2 && r9 >= r1 && c <= c2 && c9 >= c1 {
                return None;
            }
            if within {
                inside.push((r, i));
            }
        }
    }
    let &(r, i) = inside.first().filter(|(r, i)| inside.len() > 1 && *r == r1 && cols[*r][*i] == c1)?;
    let mut text = Vec::new();
    for &(rr, ii) in inside[1..].iter().rev() {
        text.splice(0..0, rows[rr].remove(ii).lines.into_iter().filter(|l| !l.text.is_empty()));
    }
    let first = &mut rows[r][i];
    first.lines.extend(text);
    (first.colspan, first.rowspan) = (c2 - c1 + 1, r2 - r1 + 1);
    first.colwidth.clear();
    Some((r, i))
}

/// Splits a merged cell back into single cells (the new ones empty): false when it is one.
pub fn split(rows: &mut Rows, (r, i): (usize, usize)) -> bool {
    let cols = cols(rows);
    let cell = &mut rows[r][i];
    let (c, rs, cs, header) = (cols[r][i], cell.rowspan, cell.colspan, cell.header);
    if rs * cs == 1 {
        return false;
    }
    (cell.rowspan, cell.colspan) = (1, 1);
    cell.colwidth.truncate(1);
    for rr in r..(r + rs).min(rows.len()) {
        let at = if rr == r { i + 1 } else { cols[rr].iter().filter(|x| **x < c).count() };
        rows[rr].splice(at..at, (0..cs - (rr == r) as usize).map(|_| Cell::empty(header)));
    }
    true
}

/// Makes the first row a header row, or a plain one when it is one.
pub fn toggle_header(rows: &mut Rows) {
    let on = !rows[0].iter().all(|c| c.header);
    rows[0].iter_mut().for_each(|c| c.header = on);
}

/// Sets grid column `col`'s width on the cells covering it: false when none does.
pub fn set_width(rows: &mut Rows, col: usize, w: f64) -> bool {
    let cols = cols(rows);
    let mut any = false;
    for (row, cs) in rows.iter_mut().zip(&cols) {
        for (cell, c) in row.iter_mut().zip(cs).filter(|(cell, c)| **c <= col && col < **c + cell.colspan) {
            cell.colwidth.resize(cell.colspan, 0.0);
            cell.colwidth[col - c] = w;
            any = true;
        }
    }
    any
}

/// Each grid column's width (0 when not set), from the first cell covering it that sets one.
pub fn widths(rows: &Rows) -> Vec<f64> {
    let cols = cols(rows);
    let mut out = vec![0.0; width(rows, &cols)];
    for (row, cs) in rows.iter().zip(&cols) {
        for (cell, c) in row.iter().zip(cs) {
            for (k, w) in cell.colwidth.iter().take(cell.colspan).enumerate() {
                if out[c + k] == 0.0 {
                    out[c + k] = *w;
                }
            }
        }
    }
    out
}
