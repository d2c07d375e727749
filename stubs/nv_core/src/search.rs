// Search: the pages and tasks of a workspace (or of several) whose title or text holds every word
// of the query, title hits first, each with a snippet marking the words found.

use crate::ffi::{arg, arg_str, ret, CoreError, Reader, RustBuffer, Writer};
use crate::store::{Core, Persist, Service};
use crate::tree::{page_meta, Page, PageMeta, TrashKind};

/// SnippetRun = { text, matched }
#[derive(Default, Clone)]
pub struct SnippetRun {
    pub text: String,
    pub matched: bool,
}
persist!(SnippetRun { text, matched });

/// PageSearchHit = { page_id, title, icon, snippet, notebook_name, section_name, path }
#[derive(Default)]
pub struct PageSearchHit {
    pub page_id: String,
    pub title: String,
    pub icon: Option<String>,
    pub snippet: Vec<SnippetRun>,
    pub notebook_name: String,
    pub section_name: String,
    pub path: String,
}
persist!(PageSearchHit { page_id, title, icon, snippet, notebook_name, section_name, path });

/// TaskSearchHit = { task: TaskDetail (as tasks.rs writes it), snippet: Option<Vec<SnippetRun>> }
pub struct TaskSearchHit(Vec<u8>, Vec<SnippetRun>);
impl Persist for TaskSearchHit {
    fn save(&self, w: &mut Writer) {
        w.0.extend_from_slice(&self.0);
        w.put(&Some(self.1.clone()));
    }
    fn load(_: &mut Reader) -> Self {
        unreachable!("task hits are only sent")
    }
}

/// SearchResults = { pages, tasks }
#[derive(Default)]
pub struct SearchResults {
    pub pages: Vec<PageSearchHit>,
    pub tasks: Vec<TaskSearchHit>,
}
persist!(SearchResults { pages, tasks });

/// AccountPageHit = { page, snippet, workspace_id }
#[derive(Default)]
pub struct AccountPageHit {
    pub page: PageMeta,
    pub snippet: Vec<SnippetRun>,
    pub workspace_id: String,
}
persist!(AccountPageHit { page, snippet, workspace_id });

/// AccountSearchResults = { pages, tasks }
#[derive(Default)]
pub struct AccountSearchResults {
    pub pages: Vec<AccountPageHit>,
    pub tasks: Vec<TaskSearchHit>,
}
persist!(AccountSearchResults { pages, tasks });

fn low(c: char) -> char {
    c.to_lowercase().next().unwrap_or(c)
}

/// Char ranges of `text` where any of `words` (lowercase) occurs.
fn hits(text: &[char], words: &[Vec<char>]) -> Vec<(usize, usize)> {
    let lower: Vec<char> = text.iter().map(|c| low(*c)).collect();
    let mut out: Vec<(usize, usize)> = Vec::new();
    for w in words.iter().filter(|w| !w.is_empty()) {
        for i in 0..lower.len().saturating_sub(w.len() - 1) {
            if lower[i..i + w.len()] == w[..] {
                out.push((i, i + w.len()));
            }
        }
    }
    out.sort();
    out
}

/// Runs of `text[from..to]` with the hits marked.
fn runs(text: &[char], found: &[(usize, usize)], from: usize, to: usize) -> Vec<SnippetRun> {
    let mut out = Vec::new();
    let mut at = from;
    let mut push = |a: usize, b: usize, matched: bool| {
        if a < b {
            out.push(SnippetRun { text: text[a..b].iter().collect(), matched });
        }
    };
    for &(a, b) in found.iter().filter(|(a, b)| *a >= from && *b <= to) {
        if a < at {
            continue;
        }
        push(at, a, false);
        push(a, b, true);
        at = b;
    }
    push(at, to, false);
    out
}

/// The snippet of a page or task matching every word (None when some word is missing), and whether
/// the title holds them all.
fn matches(title: &str, text: &str, words: &[Vec<char>]) -> Option<(bool, Vec<SnippetRun>)> {
    let (title, text): (Vec<char>, Vec<char>) = (title.chars().collect(), text.chars().collect());
    let has = |t: &[char], w: &Vec<char>| !hits(t, std::slice::from_ref(w)).is_empty();
    if !words.iter().all(|w| has(&title, w) || has(&text, w)) {
        return None;
    }
    let in_title = words.iter().all(|w| has(&title, w));
    let (th, xh) = (hits(&title, words), hits(&text, words));
    let snippet = match xh.first() {
        Some(&(a, _)) => {
            let from = a.saturating_sub(40);
            let to = (a + 120).min(text.len());
            let mut r = runs(&text, &xh, from, to);
            if from > 0 {
                r.insert(0, SnippetRun { text: "…".into(), matched: false });
            }
            r
        }
        None => runs(&title, &th, 0, title.len()),
    };
    Some((in_title, snippet))
}

fn words(query: &str) -> Vec<Vec<char>> {
    query.split_whitespace().map(|w| w.chars().map(low).collect()).collect()
}

/// Live pages of `ws` that `user` sees and whose title or content holds every word, title hits first.
fn search_ws<'a>(s: &'a Service, ws: &str, user: &str, words: &[Vec<char>]) -> Vec<(&'a Page, Vec<SnippetRun>)> {
    let notes = &s.notes;
    let mut found: Vec<(bool, &Page, Vec<SnippetRun>)> = (notes.pages.iter())
        .filter(|p| notes.page_live(&p.id) && notes.ws_of(TrashKind::Page, &p.id) == ws && notes.reach(TrashKind::Page, &p.id, user, false).is_ok())
        .filter_map(|p| matches(&p.title, &crate::pages::page_text(s, &p.id, user), words).map(|(t, s)| (t, p, s)))
        .collect();
    found.sort_by(|a, b| b.0.cmp(&a.0).then(b.1.updated_at.cmp(&a.1.updated_at)));
    found.into_iter().map(|(_, p, s)| (p, s)).collect()
}

/// Tasks of `ws` that `user` sees whose title or notes hold every word, title hits first.
fn search_tasks(s: &Service, ws: &str, user: &str, words: &[Vec<char>]) -> Vec<TaskSearchHit> {
    let mut found: Vec<(bool, TaskSearchHit)> = (s.visible_tasks(ws, user).into_iter())
        .filter_map(|t| matches(&t.title, &t.description, words).map(|(in_title, snip)| (in_title, TaskSearchHit(s.task_detail(t), snip))))
        .collect();
    found.sort_by_key(|f| !f.0);
    found.into_iter().map(|f| f.1).collect()
}

export!(fn uniffi_nv_core_fn_method_core_search(core: &Core, workspace_id: RustBuffer, query: RustBuffer, limit: RustBuffer) -> RustBuffer {
    let (me, ws, query, limit) = (core.online()?, arg_str(workspace_id), arg_str(query), arg::<Option<u32>>(limit));
    let words = words(&query);
    if words.is_empty() {
        return Err(CoreError::invalid("Type something to search for"));
    }
    core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        let n = &s.notes;
        let pages = search_ws(s, &ws, &me, &words).into_iter().take(limit.unwrap_or(50) as usize).map(|(p, snippet)| {
            let sec = n.section(&p.section_id).unwrap();
            PageSearchHit {
                page_id: p.id.clone(),
                title: p.title.clone(),
                icon: p.icon.clone(),
                snippet,
                notebook_name: n.notebook(&sec.notebook_id).map(|nb| nb.name.clone()).unwrap_or_default(),
                section_name: sec.name.clone(),
                path: n.path(&sec.id),
            }
        });
        let tasks = search_tasks(s, &ws, &me, &words).into_iter().take(limit.unwrap_or(50) as usize).collect();
        Ok(ret(&SearchResults { pages: pages.collect(), tasks }))
    })
});

// Search across workspaces (all of the account's when `workspace_ids` is empty).
export!(fn uniffi_nv_core_fn_method_core_search_all(core: &Core, query: RustBuffer, workspace_ids: RustBuffer, limit: RustBuffer) -> RustBuffer {
    let (me, query, ids, limit) = (core.online()?, arg_str(query), arg::<Vec<String>>(workspace_ids), arg::<Option<u32>>(limit));
    let words = words(&query);
    if words.is_empty() {
        return Err(CoreError::invalid("Type something to search for"));
    }
    core.with_service(|s| {
        let mine: Vec<String> = s.notes.mine(&me).map(|w| w.id.clone()).filter(|w| ids.is_empty() || ids.contains(w)).collect();
        let hits = (mine.iter())
            .flat_map(|ws| search_ws(s, ws, &me, &words).into_iter().map(move |(p, snippet)| AccountPageHit { page: page_meta(p), snippet, workspace_id: ws.clone() }))
            .take(limit.unwrap_or(50) as usize);
        let tasks = mine.iter().flat_map(|ws| search_tasks(s, ws, &me, &words)).take(limit.unwrap_or(50) as usize).collect();
        Ok(ret(&AccountSearchResults { pages: hits.collect(), tasks }))
    })
});
